/*
 * Renders custom report controls, with an option to show a file upload.
 */
using OfficerReports.Models;

namespace OfficerReports.Interfaces;

public interface ICustomReportRenderer
{
    void RenderReport(OfficerReports.Models.CustomReportControls controls, bool showFileUpload);
}
