using OfficerReports.Models;
using OfficerReports.Models.Base;
using System.Threading.Tasks;

namespace OfficerReports.Interfaces
{
    public interface ICustomReportService : Services.Base.ICacheFileService
    {
        /// <summary>
        /// Sends one custom report and returns the service's response wrapper.
        /// </summary>
        Task<ApiResponse> CreateCustomReportRequest(CustomReportRequest request);

        /// <summary>
        /// The site's custom reports, as site menu items.
        /// </summary>
        Task<ApiResponse> GetCustomReports(int clientSiteId);

        /// <summary>
        /// The controls of one custom report (CustomReportControls).
        /// </summary>
        Task<ApiResponse> GetCustomReportControls(int customReportId);

    }
}
