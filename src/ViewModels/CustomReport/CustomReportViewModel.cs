/*
 * Drives one site-defined custom report. Open stores the menu item, fetches its controls and
 * passes them to the renderer together with whether file upload is on; the officer's answers end
 * up in each control's Value. Submission reads those Values back into a list of answers keyed by
 * ControlId, and the entity request is tagged with the report's CustomReportId.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Interfaces;
using OfficerReports.Models;
using OfficerReports.Models.Base;
using OfficerReports.Models.DataReports;
using OfficerReports.Models.Site;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.CustomReport;

/// <summary>
/// One of the site's custom reports: its controls are fetched and drawn by the page's renderer,
/// and their answers are sent.
/// </summary>
public class CustomReportViewModel : ReportViewModelBase
{
    private readonly ICustomReportService _customReportService;
    private SiteMenuItem _report;
    private CustomReportControls _controls;

    public CustomReportViewModel(ICustomReportService customReportService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, customReportService, fileStorageService, logger)
    {
        _customReportService = customReportService;
    }

    /// <summary>
    /// Custom reports are told apart by their CustomReportId, not by a report type.
    /// </summary>
    protected override int ReportId => 0;
    protected override string SuccessMessage => AppResource.Custom_Report_Submitted_Successfully;
    protected override string ConfirmSubmitMessage => null;

    public void Open(SiteMenuItem report, ICustomReportRenderer renderer)
    {
        _report = report;
        HeaderTitle = report.DisplayName;
        _ = CallApi(() => _customReportService.GetCustomReportControls(report.CustomReportId), response =>
        {
            // Kept so clearing and submitting read the same control objects the renderer drew.
            _controls = (CustomReportControls)response.ProcessedData;
            renderer.RenderReport(_controls, _controls.IsFileUploadEnabled);
        });
    }

    protected override void ClearFormInternal()
    {
        // Before the controls arrive _controls is null, and the empty list makes clearing a no-op.
        foreach (var control in _controls?.Controls ?? new List<CustomReportControl>())
            control.Value = null;
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // Every control yields one answer, including those whose Value is still null, in the order
        // the controls were received.
        return _customReportService.CreateCustomReportRequest(new CustomReportRequest
        {
            CustomReportId = _report.CustomReportId,
            ClientSiteId = ClientSiteId,
            IsAttachmentAdded = Files?.Count > 0,
            Answers = _controls.Controls.Select(c => new CustomReportAnswer { ControlId = c.ControlId, Value = c.Value }).ToList()
        });
    }

    protected override EntityRequest GetEntityRequest(ApiResponse response)
    {
        var request = base.GetEntityRequest(response);
        // Adds the custom report id to the request the base class builds.
        request.CustomReportId = CustomReportId();
        return request;
    }

    /// <summary>
    /// 0 until Open has set a report.
    /// </summary>
    protected override int CustomReportId() => _report?.CustomReportId ?? 0;
}
