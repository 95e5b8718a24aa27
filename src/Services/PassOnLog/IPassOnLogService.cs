/*
 * Contract for creating pass-on log reports, listing a site's logs by page number and size,
 * reading one log and changing its read status; it extends ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.PassOnLog;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.PassOnLog;

public interface IPassOnLogService : ICacheFileService
{
    Task<ApiResponse> CreatePassOnLogReport(CreatePassOnLogReportRequest request);
    Task<ApiResponse> GetPassOnLogs(int clientSiteId, int pageNo, int pageSize);
    Task<ApiResponse> GetPassOnLogDetail(int passOnLogId);
    Task<ApiResponse> ChangeReadStatus(ChangeReadStatusRequest request);
}
