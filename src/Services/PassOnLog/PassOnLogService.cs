using OfficerReports.Models.Base;
using OfficerReports.Models.PassOnLog;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.PassOnLog;

/// <summary>
/// Writes pass-on logs (kept on the phone while offline), lists a site's logs page by page, and
/// reads and marks read one log.
/// </summary>
public class PassOnLogService : ApiBaseService, IPassOnLogService
{
    public async Task<ApiResponse> CreatePassOnLogReport(CreatePassOnLogReportRequest request)
    {
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("PassOnLog/InsertPassOnLog", request);
        }

        return await CacheData(request);
    }

    /// <summary>
    /// One page (numbered from 1) of the site's logs, newest first, as a List of PassOnLogRecord.
    /// </summary>
    public async Task<ApiResponse> GetPassOnLogs(int clientSiteId, int pageNo, int pageSize)
    {
        var response = await ApiClient.Get<ApiResponse>(AddParametersToUrl("PassOnLog/GetPassOnLogs",
            new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() },
            new QueryString { Key = "pageNo", Value = pageNo.ToString() },
            new QueryString { Key = "pageSize", Value = pageSize.ToString() }));
        response.ProcessedData = response.GetApiDataList<PassOnLogRecord>();
        return response;
    }

    public async Task<ApiResponse> GetPassOnLogDetail(int passOnLogId)
    {
        var response = await ApiClient.Get<ApiResponse>(AddParametersToUrl("PassOnLog/GetPassOnLogDetail",
            new QueryString { Key = "passOnLogId", Value = passOnLogId.ToString() }));
        response.ProcessedData = response.GetApiData<PassOnLogRecord>();
        return response;
    }

    public Task<ApiResponse> ChangeReadStatus(ChangeReadStatusRequest request)
    {
        return ApiClient.Post<ChangeReadStatusRequest, ApiResponse>("PassOnLog/ChangeReadStatus", request);
    }
}
