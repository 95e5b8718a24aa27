/*
 * Backs the maintenance report form. On initialize it starts the base setup, sets the header and
 * fetches the maintenance types for the picker without waiting for them. Submission runs through
 * the hooks overridden from ReportViewModelBase. SetValidationFields registers the chosen type and
 * the details with the validator. ExecuteSubmitToApi builds the create request from the current
 * site, the type, the details and whether files are attached. ClearFormInternal resets those same
 * fields and the file list.
 */
using System.Collections.ObjectModel;
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.MaintenanceReport;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.MaintenanceReport;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.MaintenanceReport;

public class MaintenanceReportViewModel : ReportViewModelBase
{
    #region DataMembers

    /// <summary>
    /// Typed reference to the same service given to the base constructor, kept for the
    /// maintenance-specific calls: the type list and the create request.
    /// </summary>
    private readonly IMaintenanceReportService _maintenanceReportService;
    private ObservableCollection<MaintenanceTypeItem> _maintenanceTypes;
    private MaintenanceTypeItem _selectedMaintenanceType;
    private string _details;

    #endregion

    #region Constructor

    public MaintenanceReportViewModel(IMaintenanceReportService maintenanceReportService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, maintenanceReportService, fileStorageService, logger)
    {
        _maintenanceReportService = maintenanceReportService;
    }

    #endregion

    #region Properties

    public ObservableCollection<MaintenanceTypeItem> MaintenanceTypes
    {
        get => _maintenanceTypes;
        set
        {
            _maintenanceTypes = value;
            RaisePropertyChanged(() => MaintenanceTypes);
        }
    }

    public MaintenanceTypeItem SelectedMaintenanceType
    {
        get => _selectedMaintenanceType;
        set
        {
            _selectedMaintenanceType = value;
            RaisePropertyChanged(() => SelectedMaintenanceType);
        }
    }

    public string Details
    {
        get => _details;
        set
        {
            _details = value;
            RaisePropertyChanged(() => Details);
        }
    }

    protected override int ReportId => (int)Models.Site.ReportType.MaintenanceReport;
    protected override string SuccessMessage => AppResource.Maintenance_Report_Submited;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base task is started first and returned at the end, so callers await only the base
        // setup.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Maintenance_Report;
        // The type fetch is not awaited, so MaintenanceTypes stays null until the response
        // arrives. The callback then replaces the whole collection with the response's Data, which
        // raises the change notice.
        CallApi(_maintenanceReportService.GetMaintenanceTypes,
            response => MaintenanceTypes = new ObservableCollection<MaintenanceTypeItem>(((MaintenanceType)response.ProcessedData).Data));
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        Validator.AddField(nameof(SelectedMaintenanceType));
        Validator.AddField(nameof(Details));
    }

    protected override void ClearFormInternal()
    {
        SelectedMaintenanceType = null;
        Details = string.Empty;
        // Files can be null when nothing was ever attached, hence the null-conditional call.
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // Reads SelectedMaintenanceType.TypeDataId directly, so a type must be chosen before this
        // runs. IsAttachmentAdded is false both for a null Files list (the lifted comparison with
        // null yields false) and for an empty one.
        return _maintenanceReportService.CreateMaintenanceReportRequest(new CreateMaintenanceReportRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            MaintenanceTypeId = SelectedMaintenanceType.TypeDataId,
            Details = Details,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
