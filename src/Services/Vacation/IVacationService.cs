/*
 * Sends, lists and withdraws the officer's vacation requests, alongside the members of
 * ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.Vacation;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.Vacation;

public interface IVacationService : ICacheFileService
{
    Task<ApiResponse> CreateVacationRequest(CreateVacationRequest request);
    Task<ApiResponse> GetVacationRequests();
    Task<ApiResponse> WithdrawVacationRequest(int vacationRequestId);
}
