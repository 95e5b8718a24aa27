/*
 * Reads observation types only from cached master data and returns them as a successful cached
 * response, and posts a new report to the server when an API call is allowed or caches it
 * otherwise.
 */
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Models.DailyActivityReport;
using OfficerReports.Models.Site;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.DailyActivityReport;

public class DailyActivityReportService : ApiBaseService, IDailyActivityReportService
{
    public async Task<ApiResponse> GetObservationTypes()
    {
        // The as cast yields null when nothing is cached or the cached object is not MasterData,
        // which sends control to the fallback below.
        var masterData = GetCachedApiData<MasterDataDto>() as MasterData;
        var response = new ApiResponse() { IsCached = true, Status = true, StatusCode = 200 };

        if (masterData != null && masterData.ObservationData != null)
        {
            response.ProcessedData = masterData.ObservationData;
        }
        else
        {
            // Callers receive an empty item list instead of null.
            response.ProcessedData = new ObservationType()
            {
                Data = new List<ObservationTypeItem>()
            };
        }
        
        return response;
    }
    
    public async Task<ApiResponse> CreateDailyActivityReportRequest(CreateDailyActivityReportRequest request)
    {
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("Report/InsertDARandObservation", request);
        }
        else
        {
            return await CacheData(request);
        }
    }
}
