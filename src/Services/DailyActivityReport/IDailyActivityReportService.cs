using OfficerReports.Models.Base;
using OfficerReports.Models.DailyActivityReport;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.DailyActivityReport;

/// <summary>
/// Extends ICacheFileService, so report files are cached through the same service that submits the
/// daily activity report.
/// </summary>
public interface IDailyActivityReportService : ICacheFileService
{
    /// <summary>
    /// Get the observation types from the backend
    /// </summary>
    /// <returns>API Response</returns>
    Task<ApiResponse> GetObservationTypes();
    /// <summary>
    /// Submits the daily actvitity report to the backend
    /// </summary>
    /// <param name="request"></param>
    /// <returns>API Response</returns>
    Task<ApiResponse> CreateDailyActivityReportRequest(CreateDailyActivityReportRequest request);
}
