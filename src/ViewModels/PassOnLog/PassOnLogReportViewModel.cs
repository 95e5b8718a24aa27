/*
 * Backs the pass-on log form through the ReportViewModelBase hooks. Post/shift and note are
 * registered with the validator. They are sent with the current site id and an attachment flag,
 * and both fields and the files are cleared afterwards.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.PassOnLog;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.PassOnLog;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.PassOnLog;

/// <summary>
/// Writes a pass-on log for the next shift: post/shift, note and attachments.
/// </summary>
public class PassOnLogReportViewModel : ReportViewModelBase
{
    #region DataMembers

    /// <summary>
    /// Typed reference to the same service passed to the base constructor, used for the create
    /// call.
    /// </summary>
    private readonly IPassOnLogService _passOnLogService;
    private string _postShift;
    private string _note;

    #endregion

    #region Constructor

    public PassOnLogReportViewModel(IPassOnLogService passOnLogService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, passOnLogService, fileStorageService, logger)
    {
        _passOnLogService = passOnLogService;
    }

    #endregion

    #region Properties

    public string PostShift
    {
        get => _postShift;
        set
        {
            _postShift = value;
            RaisePropertyChanged(() => PostShift);
        }
    }

    public string Note
    {
        get => _note;
        set
        {
            _note = value;
            RaisePropertyChanged(() => Note);
        }
    }

    /// <summary>
    /// Report id taken from the write entry of the site report types.
    /// </summary>
    protected override int ReportId => (int)Models.Site.ReportType.PassOnLogWrite;
    protected override string SuccessMessage => AppResource.Pass_On_Log_Report_Submit;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base task is started before the header is set and returned unchanged.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Pass_On_Log_Write;
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        // Both fields are registered, so neither may be left empty when validated.
        Validator.AddField(nameof(PostShift));
        Validator.AddField(nameof(Note));
    }

    protected override void ClearFormInternal()
    {
        PostShift = string.Empty;
        Note = string.Empty;
        // Files can be null when nothing was attached, hence the null-conditional call.
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // IsAttachmentAdded is false both for a null Files list and for an empty one.
        return _passOnLogService.CreatePassOnLogReport(new CreatePassOnLogReportRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            PostShift = PostShift,
            Note = Note,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
