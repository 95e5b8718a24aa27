/*
 * Builds an incident report: the officer picks an incident type, then enters the date, time, place
 * and summary and the people and services involved, while the base report class handles
 * validation, submission and file upload. The date is held as text in AppConstants.DateFormat and
 * the time as an optional TimeSpan, and ExecuteSubmitToApi joins them into one DateTime for the
 * request. Only the type, date, location and summary are registered for validation, so every other
 * field may be left empty.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Extensions.Logging;
using OfficerReports.Constants;
using OfficerReports.Models.Base;
using OfficerReports.Models.Incident;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Incident;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.Incident;

public class IncidentReportViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly IIncidentReportService _incidentReportService;
    private ObservableCollection<IncidentTypeItem> _incidentTypes;
    private IncidentTypeItem _selectedIncidentType;
    /// <summary>
    /// The thirteen free-text fields of the form; ClearFormInternal resets all of them to empty
    /// together.
    /// </summary>
    private string _otherIncidentType, _incidentDate, _incidentLocation, _incidentSummary, _victimNames, _victimContactInfo,
        _witnessNames, _witnessContactInfo, _policeNameBadge, _policeNotCalledReason, _fireTruckNumber, _ambulanceNumber, _incidentReportNumber;
    /// <summary>
    /// Nullable so the time can be left out; a missing time is sent as midnight of the incident
    /// date.
    /// </summary>
    private TimeSpan? _incidentTime;
    /// <summary>
    /// The police name, badge and not-called reason are sent whatever this flag holds.
    /// </summary>
    private bool _policeCalled;

    #endregion

    #region Constructor

    public IncidentReportViewModel(IIncidentReportService incidentReportService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, incidentReportService, fileStorageService, logger)
    {
        _incidentReportService = incidentReportService;
    }

    #endregion

    #region Properties

    public ObservableCollection<IncidentTypeItem> IncidentTypes { get => _incidentTypes; set { _incidentTypes = value; RaisePropertyChanged(() => IncidentTypes); } }
    public IncidentTypeItem SelectedIncidentType { get => _selectedIncidentType; set { _selectedIncidentType = value; RaisePropertyChanged(() => SelectedIncidentType); } }
    public string OtherIncidentType { get => _otherIncidentType; set { _otherIncidentType = value; RaisePropertyChanged(() => OtherIncidentType); } }

    /// <summary>
    /// The date as the date field shows it (AppConstants.DateFormat).
    /// </summary>
    public string IncidentDate { get => _incidentDate; set { _incidentDate = value; RaisePropertyChanged(() => IncidentDate); } }
    public TimeSpan? IncidentTime { get => _incidentTime; set { _incidentTime = value; RaisePropertyChanged(() => IncidentTime); } }
    public string IncidentLocation { get => _incidentLocation; set { _incidentLocation = value; RaisePropertyChanged(() => IncidentLocation); } }
    public string IncidentSummary { get => _incidentSummary; set { _incidentSummary = value; RaisePropertyChanged(() => IncidentSummary); } }
    public string VictimNames { get => _victimNames; set { _victimNames = value; RaisePropertyChanged(() => VictimNames); } }
    public string VictimContactInfo { get => _victimContactInfo; set { _victimContactInfo = value; RaisePropertyChanged(() => VictimContactInfo); } }
    public string WitnessNames { get => _witnessNames; set { _witnessNames = value; RaisePropertyChanged(() => WitnessNames); } }
    public string WitnessContactInfo { get => _witnessContactInfo; set { _witnessContactInfo = value; RaisePropertyChanged(() => WitnessContactInfo); } }
    public bool PoliceCalled { get => _policeCalled; set { _policeCalled = value; RaisePropertyChanged(() => PoliceCalled); } }
    public string PoliceNameBadge { get => _policeNameBadge; set { _policeNameBadge = value; RaisePropertyChanged(() => PoliceNameBadge); } }
    public string PoliceNotCalledReason { get => _policeNotCalledReason; set { _policeNotCalledReason = value; RaisePropertyChanged(() => PoliceNotCalledReason); } }
    public string FireTruckNumber { get => _fireTruckNumber; set { _fireTruckNumber = value; RaisePropertyChanged(() => FireTruckNumber); } }
    public string AmbulanceNumber { get => _ambulanceNumber; set { _ambulanceNumber = value; RaisePropertyChanged(() => AmbulanceNumber); } }
    public string IncidentReportNumber { get => _incidentReportNumber; set { _incidentReportNumber = value; RaisePropertyChanged(() => IncidentReportNumber); } }

    protected override int ReportId => (int)Models.Site.ReportType.IncidentReport;
    protected override string SuccessMessage => AppResource.Incident_Report_Submit_Succesfully;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // Base initialisation starts first, then the header is set and the incident type request
        // begins.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Incident_Report;
        // ProcessedData must be a List<IncidentTypeItem>.
        CallApi(_incidentReportService.GetIncidentTypes,
            response => IncidentTypes = new ObservableCollection<IncidentTypeItem>((List<IncidentTypeItem>)response.ProcessedData));
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        // Only these four are checked; OtherIncidentType is not required, whatever type is picked.
        Validator.AddField(nameof(SelectedIncidentType));
        Validator.AddField(nameof(IncidentDate));
        Validator.AddField(nameof(IncidentLocation));
        Validator.AddField(nameof(IncidentSummary));
    }

    protected override void ClearFormInternal()
    {
        SelectedIncidentType = null;
        IncidentTime = null;
        PoliceCalled = false;
        // The chained assignment sets all thirteen text fields to empty, while the type and time
        // go to null and PoliceCalled to false.
        OtherIncidentType = IncidentDate = IncidentLocation = IncidentSummary = VictimNames = VictimContactInfo = WitnessNames =
            WitnessContactInfo = PoliceNameBadge = PoliceNotCalledReason = FireTruckNumber = AmbulanceNumber = IncidentReportNumber = string.Empty;
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // With the invariant culture, ParseExact needs IncidentDate to match
        // AppConstants.DateFormat exactly and throws FormatException otherwise; the parsed value
        // has no time of day.
        var date = DateTime.ParseExact(IncidentDate, AppConstants.DateFormat, CultureInfo.InvariantCulture);
        // Example: a parsed date at midnight plus an IncidentTime of 14:30 gives 14:30 on that
        // day, and with no time the request carries midnight. SelectedIncidentType must be set,
        // since its TypeDataId is read directly. IsAttachmentAdded is false when Files is null or
        // empty.
        return _incidentReportService.CreateIncidentReport(new CreateIncidentReportRequest
        {
            ClientSiteId = ClientSiteId,
            IncidentTypeId = SelectedIncidentType.TypeDataId,
            OtherIncidentType = OtherIncidentType,
            IncidentDateTime = date + (IncidentTime ?? TimeSpan.Zero),
            IncidentLocation = IncidentLocation,
            IncidentSummary = IncidentSummary,
            VictimNames = VictimNames,
            VictimContactInfo = VictimContactInfo,
            WitnessNames = WitnessNames,
            WitnessContactInfo = WitnessContactInfo,
            PoliceCalled = PoliceCalled,
            PoliceNameBadge = PoliceNameBadge,
            PoliceNotCalledReason = PoliceNotCalledReason,
            FireTruckNumber = FireTruckNumber,
            AmbulanceNumber = AmbulanceNumber,
            IncidentReportNumber = IncidentReportNumber,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
