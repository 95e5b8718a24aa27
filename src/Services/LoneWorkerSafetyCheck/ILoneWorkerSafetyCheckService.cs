/*
 * Contract for fetching the lone worker safety check logs of a user.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.LoneWorkerSafetyCheck;

public interface ILoneWorkerSafetyCheckService
{
    Task<ApiResponse> LoneWorkerSafetyCheckLogs(string userId);
}
