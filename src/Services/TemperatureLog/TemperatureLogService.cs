/*
 * Serves equipment types from the cached master data, and posts temperature logs, passing them to
 * CacheData when CanCallApi refuses.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.Site;
using OfficerReports.Models.TemperatureLog;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.TemperatureLog;

public class TemperatureLogService : ApiBaseService, ITemperatureLogService
{
    /// <summary>
    /// The equipment types of the master data kept when the site was chosen.
    /// </summary>
    public async Task<ApiResponse> GetEquipmentTypes()
    {
        // With no cached master data, or none for EquipmentType, the response carries an empty
        // list and is still marked cached and successful.
        var masterData = (MasterData)GetCachedApiData<MasterDataDto>();
        return new ApiResponse
        {
            IsCached = true, Status = true, StatusCode = 200,
            ProcessedData = masterData?.EquipmentType?.Data ?? new List<EquipmentTypeItem>()
        };
    }

    public async Task<ApiResponse> CreateTemperatureLog(CreateTemperatureLogRequest request)
    {
        if (CanCallApi())
            return await ApiClient.Post<ApiRequest, ApiResponse>("Report/InsertTemperatureLog", request);

        return await CacheData(request);
    }
}
