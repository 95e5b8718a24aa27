using OfficerReports.Models.Base;
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.Services.Base;
using OfficerReports.ViewModels;

namespace OfficerReports.Services.VisitorCheckInOut;

/// <summary>
/// Checks visitors in at the site (kept on the phone while offline), lists those still in and
/// checks one out with the exit note.
/// </summary>
public class VisitorCheckInOutService : ApiBaseService, IVisitorCheckInOutService, ICacheFileService
{
    public async Task<ApiResponse> VisitorCheckIn(VisitorCheckInRequest request)
    {
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("VisitorCheckInOut/InsertVisitorCheckIn", request);
        }

        return await CacheData(request);
    }

    public async Task<ApiResponse> GetVisitorCheckOutRecords()
    {
        var url = AddParametersToUrl("VisitorCheckInOut/GetVisitorCheckOutList",
            new QueryString { Key = "clientSiteId", Value = SiteMenuViewModel.Site.ClientSiteId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        response.ProcessedData = response.GetApiDataList<VisitorCheckOutRecord>();
        return response;
    }

    public Task<ApiResponse> VisitorCheckOut(VisitorCheckOutRequest request)
    {
        return ApiClient.Post<ApiRequest, ApiResponse>("VisitorCheckInOut/VisitorCheckOut", request);
    }
}
