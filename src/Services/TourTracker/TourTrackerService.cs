using OfficerReports.Models.Base;
using OfficerReports.Models.TourTracker;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.TourTracker;

public class TourTrackerService : ApiBaseService, ITourTrackerService
{
    /// <summary>
    /// Posts the scan, or keeps it in Realm to be posted when the phone is offline.
    /// </summary>
    public async Task<ApiResponse> CreateTourStopScan(TourStopScan request)
    {
        if (CanCallApi())
            return await ApiClient.Post<ApiRequest, ApiResponse>(TourStopScanDto.InsertEndpoint, request);

        return await CacheData(request);
    }

    /// <summary>
    /// The officer's scans at the site, newest first.
    /// </summary>
    public async Task<ApiResponse> GetTourStopScans(int clientSiteId)
    {
        var url = AddParametersToUrl("TourTracker/GetTourStopScans", new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        response.ProcessedData = response.GetApiDataList<TourStopScan>();
        return response;
    }
}
