/*
 * Backs the parking violation report form. It offers bindable fields for the violator, vehicle,
 * violation, fine, towing and detail, plus a type picker filled when the page initializes.
 * Submission runs through the ReportViewModelBase hooks. Only the plate number and the type are
 * registered with the validator. ExecuteSubmitToApi copies every field into one request with the
 * current site's id. ClearFormInternal resets them all and the attached files.
 */
using System.Collections.ObjectModel;
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Models.Site;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.ParkingViolation;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.ParkingViolation;

public class ParkingViolationReportViewModel : ReportViewModelBase
{
    #region DataMembers

    /// <summary>
    /// Typed reference to the same service passed to the base constructor, used for the type list
    /// and the create call.
    /// </summary>
    private readonly IParkingViolationService _parkingViolationService;
    private ObservableCollection<ParkingViolationTypeItem> _parkingViolationTypes;
    private ParkingViolationTypeItem _selectedParkingViolationType;
    private string _violatorFirstName;
    private string _violatorLastName;
    private string _vehicleMake;
    private string _vehicleModel;
    private string _vehicleColor;
    private string _licensePlateNumber;
    private string _vin;
    private string _typeIfOther;
    private string _violationNumber;
    private string _location;
    private string _fine;
    private bool _vehicleTowed;
    private string _detail;

    #endregion

    #region Constructor

    public ParkingViolationReportViewModel(IParkingViolationService parkingViolationService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, parkingViolationService, fileStorageService, logger)
    {
        _parkingViolationService = parkingViolationService;
    }

    #endregion

    #region Properties

    public ObservableCollection<ParkingViolationTypeItem> ParkingViolationTypes
    {
        get => _parkingViolationTypes;
        set { _parkingViolationTypes = value; RaisePropertyChanged(() => ParkingViolationTypes); }
    }

    public ParkingViolationTypeItem SelectedParkingViolationType
    {
        get => _selectedParkingViolationType;
        set { _selectedParkingViolationType = value; RaisePropertyChanged(() => SelectedParkingViolationType); }
    }

    /// <summary>
    /// Each of these properties stores the value as given and raises its own change notice; no
    /// trimming, parsing or checks happen here.
    /// </summary>
    public string ViolatorFirstName { get => _violatorFirstName; set { _violatorFirstName = value; RaisePropertyChanged(() => ViolatorFirstName); } }
    public string ViolatorLastName { get => _violatorLastName; set { _violatorLastName = value; RaisePropertyChanged(() => ViolatorLastName); } }
    public string VehicleMake { get => _vehicleMake; set { _vehicleMake = value; RaisePropertyChanged(() => VehicleMake); } }
    public string VehicleModel { get => _vehicleModel; set { _vehicleModel = value; RaisePropertyChanged(() => VehicleModel); } }
    public string VehicleColor { get => _vehicleColor; set { _vehicleColor = value; RaisePropertyChanged(() => VehicleColor); } }
    public string LicensePlateNumber { get => _licensePlateNumber; set { _licensePlateNumber = value; RaisePropertyChanged(() => LicensePlateNumber); } }
    public string Vin { get => _vin; set { _vin = value; RaisePropertyChanged(() => Vin); } }
    /// <summary>
    /// Sent with the request whatever type is selected; nothing here ties it to a particular type.
    /// </summary>
    public string TypeIfOther { get => _typeIfOther; set { _typeIfOther = value; RaisePropertyChanged(() => TypeIfOther); } }
    public string ViolationNumber { get => _violationNumber; set { _violationNumber = value; RaisePropertyChanged(() => ViolationNumber); } }
    public string Location { get => _location; set { _location = value; RaisePropertyChanged(() => Location); } }
    /// <summary>
    /// Kept and sent as text; it is never parsed to a number in this class.
    /// </summary>
    public string Fine { get => _fine; set { _fine = value; RaisePropertyChanged(() => Fine); } }
    public bool VehicleTowed { get => _vehicleTowed; set { _vehicleTowed = value; RaisePropertyChanged(() => VehicleTowed); } }
    public string Detail { get => _detail; set { _detail = value; RaisePropertyChanged(() => Detail); } }

    protected override int ReportId => (int)ReportType.ParkingViolation;
    protected override string SuccessMessage => AppResource.Parking_Violation_Report_Submitted;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base task is started first and returned unchanged after the header is set.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Parking_Violation;
        // Not awaited, so ParkingViolationTypes is null until the callback replaces it with a new
        // collection built from the response's Data.
        CallApi(_parkingViolationService.GetParkingViolationTypes,
            response => ParkingViolationTypes = new ObservableCollection<ParkingViolationTypeItem>(((ParkingViolationType)response.ProcessedData).Data));
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        // Only these two fields are registered, so the other fields may be left empty.
        Validator.AddField(nameof(LicensePlateNumber));
        Validator.AddField(nameof(SelectedParkingViolationType));
    }

    protected override void ClearFormInternal()
    {
        SelectedParkingViolationType = null;
        // Chained assignment runs right to left, and each setter raises its own notice. Fields
        // become empty strings rather than null.
        ViolatorFirstName = ViolatorLastName = VehicleMake = VehicleModel = VehicleColor = string.Empty;
        LicensePlateNumber = Vin = TypeIfOther = ViolationNumber = Location = Fine = Detail = string.Empty;
        // Towing resets to false, and the attached files are cleared after it.
        VehicleTowed = false;
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // SelectedParkingViolationType must be set before this runs, since its TypeDataId is read
        // without a null check. IsAttachmentAdded is false when Files is null or empty.
        return _parkingViolationService.CreateParkingViolationReport(new CreateParkingViolationReportRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            ViolatorFirstName = ViolatorFirstName,
            ViolatorLastName = ViolatorLastName,
            VehicleMake = VehicleMake,
            VehicleModel = VehicleModel,
            VehicleColor = VehicleColor,
            LicensePlateNumber = LicensePlateNumber,
            Vin = Vin,
            ParkingViolationTypeId = SelectedParkingViolationType.TypeDataId,
            TypeIfOther = TypeIfOther,
            ViolationNumber = ViolationNumber,
            Location = Location,
            Fine = Fine,
            VehicleTowed = VehicleTowed,
            Detail = Detail,
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    #endregion
}
