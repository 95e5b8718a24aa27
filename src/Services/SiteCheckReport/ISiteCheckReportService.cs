/*
 * Contract for creating a site check report, extending the base ICacheFileService contract.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.SiteCheckReport;

public interface ISiteCheckReportService : Base.ICacheFileService
{
    Task<ApiResponse> CreateSiteCheckReport(Models.SiteCheckReport.CreateSiteCheckReport request);
}
