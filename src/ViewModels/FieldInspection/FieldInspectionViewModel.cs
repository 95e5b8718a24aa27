/*
 * Builds a field inspection of another officer: who was inspected, answers to six yes, no or
 * not-applicable questions, notes, and two separate photo sets. InitializeAsync loads the officer
 * list, and IsValidState checks the officer and the answers before submitting. DirectoryToSubmit
 * splits the photos into an officer section and a vehicle section for upload. ExecuteSubmitToApi
 * converts the radio answers into the request, the first four as bool and the last two as nullable
 * bool. ClearFormInternal resets every answer to None, the unanswered value that validation
 * rejects.
 */
using System.Collections.ObjectModel;
using Microsoft.Extensions.Logging;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Models.DataReports;
using OfficerReports.Models.FieldInspection;
using OfficerReports.Models.Scheduler;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.FieldInspection;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;
using OfficerReports.Views;

namespace OfficerReports.ViewModels.FieldInspection;

public class FieldInspectionViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly IFieldInspectionService _fieldInspectionService;
    /// <summary>
    /// Officers fetched for the picker; OtherOfficerName covers anyone not in it.
    /// </summary>
    private ObservableCollection<Officer> _officers;
    private Officer _selectedOfficer;
    private string _otherOfficerName;
    private RadioSelector _properUniform;
    private RadioSelector _properlyGroomed;
    private RadioSelector _knowsPostOrders;
    private RadioSelector _isDarCompletedProperly;
    private RadioSelector _isCompanyVehicleGoodCondition;
    private RadioSelector _didMeetWithClient;
    private string _notes;
    /// <summary>
    /// Starts as an empty collection, and the VehicleFiles setter turns null into a new one, so
    /// Any, Clear and Count below never meet null.
    /// </summary>
    private ObservableCollection<Models.FileInfo> _vehicleFiles = new();

    #endregion

    #region Constructor

    public FieldInspectionViewModel(IFieldInspectionService fieldInspectionService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, fieldInspectionService, fileStorageService, logger)
    {
        _fieldInspectionService = fieldInspectionService;
    }

    #endregion

    #region Properties

    public ObservableCollection<Officer> Officers { get => _officers; set { _officers = value; RaisePropertyChanged(() => Officers); } }
    public Officer SelectedOfficer { get => _selectedOfficer; set { _selectedOfficer = value; RaisePropertyChanged(() => SelectedOfficer); } }

    /// <summary>
    /// The inspected officer's name when the list does not hold them.
    /// </summary>
    public string OtherOfficerName { get => _otherOfficerName; set { _otherOfficerName = value; RaisePropertyChanged(() => OtherOfficerName); } }

    public RadioSelector ProperUniform { get => _properUniform; set { _properUniform = value; RaisePropertyChanged(() => ProperUniform); } }
    public RadioSelector ProperlyGroomed { get => _properlyGroomed; set { _properlyGroomed = value; RaisePropertyChanged(() => ProperlyGroomed); } }
    public RadioSelector KnowsPostOrders { get => _knowsPostOrders; set { _knowsPostOrders = value; RaisePropertyChanged(() => KnowsPostOrders); } }
    public RadioSelector IsDarCompletedProperly { get => _isDarCompletedProperly; set { _isDarCompletedProperly = value; RaisePropertyChanged(() => IsDarCompletedProperly); } }
    public RadioSelector IsCompanyVehicleGoodCondition { get => _isCompanyVehicleGoodCondition; set { _isCompanyVehicleGoodCondition = value; RaisePropertyChanged(() => IsCompanyVehicleGoodCondition); } }
    public RadioSelector DidMeetWithClient { get => _didMeetWithClient; set { _didMeetWithClient = value; RaisePropertyChanged(() => DidMeetWithClient); } }
    public string Notes { get => _notes; set { _notes = value; RaisePropertyChanged(() => Notes); } }

    /// <summary>
    /// Photos of the officer's vehicle; Files holds the photos of the officer.
    /// </summary>
    public ObservableCollection<Models.FileInfo> VehicleFiles { get => _vehicleFiles; set { _vehicleFiles = value ?? new(); RaisePropertyChanged(() => VehicleFiles); } }

    protected override int ReportId => (int)Models.Site.ReportType.FieldInspection;
    protected override string SuccessMessage => AppResource.Field_Inspection_Report_Submit;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // Base initialisation starts first; its task is returned after the officer request has
        // been started.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Field_Inspection;
        // A null Data gives an empty list, so the picker is never bound to null.
        CallApi(_fieldInspectionService.GetFieldInspectionOfficerList,
            response => Officers = new ObservableCollection<Officer>((List<Officer>)response.Data ?? new List<Officer>()));
        return taskResult;
    }

    /// <summary>
    /// The inspected officer is chosen or named, and every question has an answer (not applicable
    /// is one only where the question allows it).
    /// </summary>
    protected override bool IsValidState()
    {
        // Either a picked officer or a typed name passes; a name made only of spaces counts as
        // missing.
        if (SelectedOfficer == null && string.IsNullOrWhiteSpace(OtherOfficerName))
        {
            DialogService.ShowMessage(AppResource.Alert, AppResource.Enter_officer_name_If_not_list);
            return false;
        }

        // Required answers must be yes or no, while the two optional ones may be NA but not None.
        // Example: ProperUniform set to NA fails with the option message, but DidMeetWithClient
        // set to NA passes.
        var required = new[] { ProperUniform, ProperlyGroomed, KnowsPostOrders, IsDarCompletedProperly };
        var optional = new[] { IsCompanyVehicleGoodCondition, DidMeetWithClient };
        if (required.Any(a => a is RadioSelector.None or RadioSelector.NA) || optional.Contains(RadioSelector.None))
        {
            DialogService.ShowMessage(AppResource.Alert, AppResource.Required_Validation_OptionSelector);
            return false;
        }

        return true;
    }

    protected override IList<BlobFilesDirectoryInfo> DirectoryToSubmit()
    {
        var directories = new List<BlobFilesDirectoryInfo>();
        // Each section is added only when it has photos. Example: two officer photos and no
        // vehicle photo give a single directory, the officer section; no photos at all give an
        // empty list.
        if (Files.Any())
            directories.Add(new BlobFilesDirectoryInfo { Purpose = AppConstants.PurposeReports, Section = AppResource.Photos_Of_Officer, Files = Files.ToList() });
        if (VehicleFiles.Any())
            directories.Add(new BlobFilesDirectoryInfo { Purpose = AppConstants.PurposeReports, Section = AppResource.Photos_Of_Vehicle, Files = VehicleFiles.ToList() });
        return directories;
    }

    protected override void ClearFormInternal()
    {
        SelectedOfficer = null;
        OtherOfficerName = string.Empty;
        // None marks an unanswered question, so a cleared form fails IsValidState until each
        // question is answered again.
        ProperUniform = ProperlyGroomed = KnowsPostOrders = IsDarCompletedProperly = RadioSelector.None;
        IsCompanyVehicleGoodCondition = DidMeetWithClient = RadioSelector.None;
        Notes = string.Empty;
        Files.Clear();
        VehicleFiles.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // A picked officer wins: its UserName is sent even if a name was also typed, and
        // InspectedOfficerId is null only for a typed name. IsAttachmentAdded counts both photo
        // sets, so a single vehicle photo is enough to set it.
        return _fieldInspectionService.CreateFieldInspectionRequest(new CreateFieldInspectionRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            InspectedOfficerId = SelectedOfficer?.UserId,
            InspectedOfficerName = SelectedOfficer?.UserName ?? OtherOfficerName,
            ProperUniform = ProperUniform.RadioSelectorToBool(),
            ProperlyGroomed = ProperlyGroomed.RadioSelectorToBool(),
            KnowsPostOrders = KnowsPostOrders.RadioSelectorToBool(),
            IsDarCompletedProperly = IsDarCompletedProperly.RadioSelectorToBool(),
            IsCompanyVehicleGoodCondition = IsCompanyVehicleGoodCondition.RadioSelectorToNullableBool(),
            DidMeetWithClient = DidMeetWithClient.RadioSelectorToNullableBool(),
            Notes = Notes,
            IsAttachmentAdded = Files.Count + VehicleFiles.Count > 0
        });
    }

    #endregion
}
