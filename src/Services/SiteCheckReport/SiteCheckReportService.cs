using OfficerReports.Models.Base;
using OfficerReports.Models.SiteCheckReport;
using OfficerReports.Services.Base;
using OfficerReports.ViewModels;
using System.Threading.Tasks;

namespace OfficerReports.Services.SiteCheckReport;

/// <summary>
/// Handles site check report operations including creation and caching functionality.
/// Manages both online submission and offline caching of site check reports for offline scenarios.
/// </summary>
public class SiteCheckReportService : ApiBaseService, ISiteCheckReportService, ICacheFileService
{
    /// <summary>
    /// Creates a site check report either through API call or caches it locally if offline.
    /// </summary>
    /// <param name="request">The site check report creation request containing report details</param>
    /// <returns>API response indicating success or failure of report creation/caching</returns>
    public async Task<ApiResponse> CreateSiteCheckReport(CreateSiteCheckReport request)
	{
		// When the API can't be called, the report is cached instead of posted, so the caller
		// still gets an ApiResponse rather than a failed request.
		if(CanCallApi())
		{
			return await ApiClient.Post<ApiRequest, ApiResponse>("SOSAlertAndCheckSite/InsertCheckSite", request);
		}

		// The caller can't tell a cached report from a submitted one by which branch ran; only the
		// returned response differs.
		return await CacheData(request);
	}
}
