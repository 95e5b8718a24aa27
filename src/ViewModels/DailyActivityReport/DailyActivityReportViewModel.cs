/*
 * Builds a daily activity report: the officer picks an observation type from the server's list and
 * writes the observation, while the base report class handles validation, submission and attached
 * files. InitializeAsync starts the base setup, then loads the types. SetValidationFields
 * registers the two fields the officer fills in, and ExecuteSubmitToApi packs them with the site
 * and client ids into the create request.
 */
using System.Collections.ObjectModel;
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.DailyActivityReport;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.DailyActivityReport;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.DailyActivityReport;

public class DailyActivityReportViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly IDailyActivityReportService _dailyActivityReportService;
    private ObservableCollection<ObservationTypeItem> _observationTypes;
    private ObservationTypeItem _selectedObservationType;
    private string _observation;

    #endregion

    #region Constructor

    public DailyActivityReportViewModel(IDailyActivityReportService dailyActivityReportService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, dailyActivityReportService, fileStorageService, logger)
    {
        _dailyActivityReportService = dailyActivityReportService;
    }

    #endregion

    #region Properties

    public ObservableCollection<ObservationTypeItem> ObservationTypes
    {
        get => _observationTypes;
        set
        {
            _observationTypes = value;
            RaisePropertyChanged(() => ObservationTypes);
        }
    }

    public ObservationTypeItem SelectedObservationType
    {
        get => _selectedObservationType;
        set
        {
            _selectedObservationType = value;
            RaisePropertyChanged(() => SelectedObservationType);
        }
    }

    public string Observation
    {
        get => _observation;
        set
        {
            _observation = value;
            RaisePropertyChanged(() => Observation);
        }
    }

    protected override int ReportId => (int)Models.Site.ReportType.DailyActivityReport;
    protected override string SuccessMessage => AppResource.Daily_Activity_Report_Submit_Success;
    protected override string ConfirmSubmitMessage => AppResource.Dar_Submit_Confirm;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base task is kept and returned only after the header and the type request have been
        // set up.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Daily_Activity_Report;
        // The response must hold an ObservationType, whose Data list becomes the picker's items.
        CallApi(_dailyActivityReportService.GetObservationTypes,
            response => ObservationTypes = new ObservableCollection<ObservationTypeItem>(((ObservationType)response.ProcessedData).Data));
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        // Only these two fields are registered for validation; attachments are optional.
        Validator.AddField(nameof(SelectedObservationType));
        Validator.AddField(nameof(Observation));
    }

    protected override void ClearFormInternal()
    {
        SelectedObservationType = null;
        // The type goes back to null, which leaves the picker with nothing selected.
        Observation = string.Empty;
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // SelectedObservationType must be set, since its TypeDataId is read directly. ObservedAt
        // is the UTC time of submission, not of typing, and IsAttachmentAdded is false when Files
        // is null, because null > 0 evaluates to false.
        return _dailyActivityReportService.CreateDailyActivityReportRequest(new CreateDailyActivityReportRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            ClientId = SiteMenuViewModel.Site.ClientId,
            ObservationTypeId = SelectedObservationType.TypeDataId,
            Observation = Observation,
            ObservedAt = DateTime.UtcNow,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
