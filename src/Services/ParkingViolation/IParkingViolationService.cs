/*
 * Contract for parking violation types, creating violation reports and searching past violations,
 * each answered as an ApiResponse; it extends ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.ParkingViolation;

public interface IParkingViolationService : ICacheFileService
{
    Task<ApiResponse> GetParkingViolationTypes();
    Task<ApiResponse> CreateParkingViolationReport(CreateParkingViolationReportRequest request);
    Task<ApiResponse> SearchParkingViolations(ParkingViolationSearchRequest request);
}
