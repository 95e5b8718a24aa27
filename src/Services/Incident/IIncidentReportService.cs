/*
 * Contract for incident types, incident checklists and creating incident reports, extending
 * ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.Incident;

namespace OfficerReports.Services.Incident;

public interface IIncidentReportService : Base.ICacheFileService
{
    Task<ApiResponse> GetIncidentTypes();
    Task<ApiResponse> GetIncidentChecklist();
    Task<ApiResponse> CreateIncidentReport(CreateIncidentReportRequest request);
}
