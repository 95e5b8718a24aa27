/*
 * Contract for fetching every policy manual as an ApiResponse.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.PolicyManual;

public interface IPolicyManualService
{
    Task<ApiResponse> GetAllPolicyManuals();
}
