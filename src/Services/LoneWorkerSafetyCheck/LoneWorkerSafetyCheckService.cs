using OfficerReports.Models;
using OfficerReports.Models.Base;
using OfficerReports.Models.LoneWorkerSafetyCheck;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.LoneWorkerSafetyCheck;

public class LoneWorkerSafetyCheckService : ApiBaseService, ILoneWorkerSafetyCheckService
{
    #region Public Method
    
    /// <summary>
    /// To get lone worker safety check logs
    /// </summary>
    /// <param name="userId"> To get logs for particular user </param>
    public async Task<ApiResponse> LoneWorkerSafetyCheckLogs(string userId)
    {
        var user = new QueryString
        {
            Key = "userId",
            Value = userId
        };

        var url = AddParametersToUrl("Watchdog/GetWatchdogLogsByUser", user);

        var response = await ApiClient.Get<ApiResponse>(url);
        // ProcessedData is replaced with the parsed log list, which callers read instead of the
        // raw data.
        response.ProcessedData = response.GetApiDataList<LoneWorkerSafetyCheckLogs>();

        return response;
    }
    #endregion
}
