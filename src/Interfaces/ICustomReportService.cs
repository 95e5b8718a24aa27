using OfficerReports.Models;
using OfficerReports.Models.Base;
using System.Threading.Tasks;

namespace OfficerReports.Interfaces
{
    public interface ICustomReportService
    {
        /// <summary>
        /// Sends one custom report and returns the service's response wrapper.
        /// </summary>
        Task<ApiResponse> CreateCustomReportRequest(CustomReportRequest request);

    }
}
