/*
 * Supplies maintenance report data: maintenance types are read only from cached master data and
 * never fetched, and a new report is posted to the API when CanCallApi allows, otherwise it is
 * passed to CacheData.
 */
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Models.MaintenanceReport;
using OfficerReports.Models.Site;
using OfficerReports.Services.Base;
using OfficerReports.Services.Connectivity;

namespace OfficerReports.Services.MaintenanceReport;
public class MaintenanceReportService : ApiBaseService, IMaintenanceReportService, ICacheFileService
{
    #region Public Method

    /// <summary>
    /// Get maintenance types
    /// </summary>
    public async Task<ApiResponse> GetMaintenanceTypes()
    {
        var masterData = (MasterData) GetCachedApiData<MasterDataDto>();
        // Marked as cached and successful with status 200 even when no master data is cached.
        var response = new ApiResponse { IsCached = true, Status = true, StatusCode = 200 };

        // True only when the cache holds master data whose MaintenanceType is set; otherwise
        // callers get an empty list instead of null.
        if (masterData is { MaintenanceType: not null })
        {
            response.ProcessedData = masterData.MaintenanceType;
        }
        else
        {
            response.ProcessedData = new MaintenanceType
            {
                Data = []
            };
        }

        return response;
    }
    
    /// <summary>
    /// Create maintenance report action
    /// </summary>
    /// <param name="request">to get site id</param>
    public async Task<ApiResponse> CreateMaintenanceReportRequest(CreateMaintenanceReportRequest request)
    {
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("Report/InsertMaintenanceReport", request);
        }
        
        return await CacheData(request);
    }
    #endregion
}
