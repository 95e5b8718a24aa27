/*
 * Contract for maintenance types and for creating maintenance reports, both answered as
 * ApiResponse, extending ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.MaintenanceReport;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.MaintenanceReport;

public interface IMaintenanceReportService : ICacheFileService
{
    Task<ApiResponse> GetMaintenanceTypes();
    Task<ApiResponse> CreateMaintenanceReportRequest(CreateMaintenanceReportRequest request);
}
