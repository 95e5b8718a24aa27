using OfficerReports.Models.Base;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Models.Site;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.ParkingViolation;

public class ParkingViolationService : ApiBaseService, IParkingViolationService
{
    /// <summary>
    /// The violation types of the cached master data (an empty list when there are none).
    /// </summary>
    public async Task<ApiResponse> GetParkingViolationTypes()
    {
        var masterData = (MasterData)GetCachedApiData<MasterDataDto>();
        return new ApiResponse
        {
            IsCached = true, Status = true, StatusCode = 200,
            ProcessedData = masterData?.ParkingViolationType ?? new ParkingViolationType { Data = [] }
        };
    }

    /// <summary>
    /// Posts the report, or caches it to be sent once online.
    /// </summary>
    public async Task<ApiResponse> CreateParkingViolationReport(CreateParkingViolationReportRequest request)
    {
        if (CanCallApi())
            return await ApiClient.Post<ApiRequest, ApiResponse>("ParkingViolation/InsertParkingViolation", request);

        return await CacheData(request);
    }

    public async Task<ApiResponse> SearchParkingViolations(ParkingViolationSearchRequest request)
    {
        var response = await ApiClient.Post<ApiRequest, ApiResponse>("ParkingViolation/SearchParkingViolation", request);
        response.ProcessedData = response.GetApiData<ParkingViolationSearchResult>();
        return response;
    }
}
