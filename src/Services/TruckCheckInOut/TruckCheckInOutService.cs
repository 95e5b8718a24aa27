/*
 * Check-ins go to the API when CanCallApi allows and to CacheData otherwise; the check-out list
 * and the check-out itself always call the API.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.TruckCheckInOut;
using OfficerReports.Services.Base;
using OfficerReports.ViewModels;

namespace OfficerReports.Services.TruckCheckInOut;

/// <summary>
/// Checks trucks in at the site (kept on the phone while offline), lists those still in and
/// checks one out.
/// </summary>
public class TruckCheckInOutService : ApiBaseService, ITruckCheckInOutService, ICacheFileService
{
    public async Task<ApiResponse> CreateTruckCheckInReport(CreateTruckCheckInReportRequest request)
    {
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("TruckCheckInOut/InsertTruckCheckIn", request);
        }

        return await CacheData(request);
    }

    public async Task<ApiResponse> GetTruckCheckOutRecords()
    {
        // The list is for the site read from SiteMenuViewModel.Site, so a site must have been
        // chosen before this runs.
        var url = AddParametersToUrl("TruckCheckInOut/GetTruckCheckOutList",
            new QueryString { Key = "clientSiteId", Value = SiteMenuViewModel.Site.ClientSiteId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        // ProcessedData carries the response data as a list of TruckCheckOutRecord.
        response.ProcessedData = response.GetApiDataList<TruckCheckOutRecord>();
        return response;
    }

    public Task<ApiResponse> TruckCheckOut(TruckCheckOutRequest request)
    {
        return ApiClient.Post<ApiRequest, ApiResponse>("TruckCheckInOut/TruckCheckOut", request);
    }
}
