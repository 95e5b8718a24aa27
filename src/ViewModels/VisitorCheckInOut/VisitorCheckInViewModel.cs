/*
 * Records a visitor's arrival at the current site and sends it through the visitor check-in
 * service, following the report flow of ReportViewModelBase, which calls SetValidationFields,
 * ClearFormInternal and ExecuteSubmitToApi here. Six text fields and one bool are plain properties
 * that raise a change notice on each set. VisitorName, Company and Destination are registered with
 * the Validator; badge number, ID type, facing covering and entry notes are not. Attachments sit
 * in the base class's Files, and only a flag saying whether there are any goes with the request.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.Site;
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;
using OfficerReports.Services.VisitorCheckInOut;

namespace OfficerReports.ViewModels.VisitorCheckInOut;

public class VisitorCheckInViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly IVisitorCheckInOutService _visitorCheckInOutService;
    private string _visitorName;
    private string _company;
    private string _destination;
    private string _badgeNumber;
    private string _typeOfId;
    private bool _facingCovering;
    private string _entryNotes;

    #endregion

    #region Constructor

    public VisitorCheckInViewModel(IVisitorCheckInOutService visitorCheckInOutService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, visitorCheckInOutService, fileStorageService, logger)
    {
        // Kept under its own interface so ExecuteSubmitToApi can call VisitorCheckIn on it.
        _visitorCheckInOutService = visitorCheckInOutService;
    }

    #endregion

    #region Properties

    public string VisitorName
    {
        get => _visitorName;
        set
        {
            _visitorName = value;
            RaisePropertyChanged(() => VisitorName);
        }
    }

    public string Company
    {
        get => _company;
        set
        {
            _company = value;
            RaisePropertyChanged(() => Company);
        }
    }

    public string Destination
    {
        get => _destination;
        set
        {
            _destination = value;
            RaisePropertyChanged(() => Destination);
        }
    }

    public string BadgeNumber
    {
        get => _badgeNumber;
        set
        {
            _badgeNumber = value;
            RaisePropertyChanged(() => BadgeNumber);
        }
    }

    public string TypeOfId
    {
        get => _typeOfId;
        set
        {
            _typeOfId = value;
            RaisePropertyChanged(() => TypeOfId);
        }
    }

    public bool FacingCovering
    {
        get => _facingCovering;
        set
        {
            _facingCovering = value;
            RaisePropertyChanged(() => FacingCovering);
        }
    }

    public string EntryNotes
    {
        get => _entryNotes;
        set
        {
            _entryNotes = value;
            RaisePropertyChanged(() => EntryNotes);
        }
    }

    protected override int ReportId => (int)ReportType.VisitorCheckIn;
    protected override string SuccessMessage => AppResource.Visitor_CheckIn_Success;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base initialization starts before HeaderTitle is set; its task is returned to the
        // caller.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Visitor_Check_In;
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        // The fields the check-out list shows each visitor by.
        Validator.AddField(nameof(VisitorName));
        Validator.AddField(nameof(Company));
        Validator.AddField(nameof(Destination));
    }

    protected override void ClearFormInternal()
    {
        // The chained assignment passes string.Empty through each setter from right to left, so
        // each raises its own change notice. FacingCovering is a bool and is reset separately to
        // false. Files may be null, hence the null-conditional Clear.
        VisitorName = Company = Destination = BadgeNumber = TypeOfId = EntryNotes = string.Empty;
        FacingCovering = false;
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // SiteMenuViewModel.Site is dereferenced, so a site must be set first. IsAttachmentAdded
        // is false when Files is null (null > 0 is false) or empty, and true for one or more
        // files.
        return _visitorCheckInOutService.VisitorCheckIn(new VisitorCheckInRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            VisitorName = VisitorName,
            Company = Company,
            Destination = Destination,
            BadgeNumber = BadgeNumber,
            TypeOfId = TypeOfId,
            FacingCovering = FacingCovering,
            EntryNotes = EntryNotes,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
