/*
 * Collects a truck's check-in at the current site and sends it as one request, following the
 * report flow of ReportViewModelBase, which calls SetValidationFields, ClearFormInternal and
 * ExecuteSubmitToApi here. Each of the six text fields is a plain string property that raises a
 * change notice on every set, so the form's bindings stay current. Company, InDriver and
 * TractorNumber are registered with the Validator; trailer number, seal number and dock bay are
 * not. Attachments sit in the base class's Files, and only a flag saying whether there are any
 * goes with the report.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.Site;
using OfficerReports.Models.TruckCheckInOut;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Storage;
using OfficerReports.Services.TruckCheckInOut;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.TruckCheckInOut;

public class TruckCheckInViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly ITruckCheckInOutService _truckCheckInOutService;
    private string _company;
    private string _inDriver;
    private string _tractorNumber;
    private string _trailerNumber;
    private string _sealNumber;
    private string _dockBay;

    #endregion

    #region Constructor

    public TruckCheckInViewModel(ITruckCheckInOutService truckCheckInOutService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, truckCheckInOutService, fileStorageService, logger)
    {
        // Kept under its own interface so ExecuteSubmitToApi can call CreateTruckCheckInReport on
        // it.
        _truckCheckInOutService = truckCheckInOutService;
    }

    #endregion

    #region Properties

    public string Company
    {
        get => _company;
        set
        {
            _company = value;
            RaisePropertyChanged(() => Company);
        }
    }

    public string InDriver
    {
        get => _inDriver;
        set
        {
            _inDriver = value;
            RaisePropertyChanged(() => InDriver);
        }
    }

    public string TractorNumber
    {
        get => _tractorNumber;
        set
        {
            _tractorNumber = value;
            RaisePropertyChanged(() => TractorNumber);
        }
    }

    public string TrailerNumber
    {
        get => _trailerNumber;
        set
        {
            _trailerNumber = value;
            RaisePropertyChanged(() => TrailerNumber);
        }
    }

    public string SealNumber
    {
        get => _sealNumber;
        set
        {
            _sealNumber = value;
            RaisePropertyChanged(() => SealNumber);
        }
    }

    public string DockBay
    {
        get => _dockBay;
        set
        {
            _dockBay = value;
            RaisePropertyChanged(() => DockBay);
        }
    }

    protected override int ReportId => (int)ReportType.TruckCheckIn;
    protected override string SuccessMessage => AppResource.Truck_Check_In_Report_Submitted;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base initialization is started before the header title is set, and its task is the
        // one returned to the caller.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Truck_Check_In;
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        // The fields the check-out list shows each truck by.
        Validator.AddField(nameof(Company));
        Validator.AddField(nameof(InDriver));
        Validator.AddField(nameof(TractorNumber));
    }

    protected override void ClearFormInternal()
    {
        // A chained assignment passes string.Empty through each property's setter in turn, right
        // to left, so every field raises its own change notice. Files may be null, hence the
        // null-conditional Clear.
        Company = InDriver = TractorNumber = TrailerNumber = SealNumber = DockBay = string.Empty;
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // SiteMenuViewModel.Site is dereferenced, so a site must be set before submitting.
        // IsAttachmentAdded uses a lifted comparison: with Files null, Files?.Count is null and
        // null > 0 is false; with 0 files it is false; with 2 files it is true.
        return _truckCheckInOutService.CreateTruckCheckInReport(new CreateTruckCheckInReportRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            Company = Company,
            InDriver = InDriver,
            TractorNumber = TractorNumber,
            TrailerNumber = TrailerNumber,
            SealNumber = SealNumber,
            DockBay = DockBay,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
