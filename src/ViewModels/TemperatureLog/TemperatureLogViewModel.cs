using System.Collections.ObjectModel;
using Microsoft.Extensions.Logging;
using OfficerReports.Models.Base;
using OfficerReports.Models.TemperatureLog;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Storage;
using OfficerReports.Services.TemperatureLog;
using OfficerReports.Services.User;

namespace OfficerReports.ViewModels.TemperatureLog;

public class TemperatureLogViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly ITemperatureLogService _temperatureLogService;
    private ObservableCollection<EquipmentTypeItem> _equipmentTypes;
    private EquipmentTypeItem _selectedEquipmentType;
    private string _equipmentId, _temperature, _humidity, _co2Level, _fuelLevel;

    #endregion

    #region Constructor

    public TemperatureLogViewModel(ITemperatureLogService temperatureLogService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, temperatureLogService, fileStorageService, logger)
    {
        _temperatureLogService = temperatureLogService;
    }

    #endregion

    #region Properties

    public ObservableCollection<EquipmentTypeItem> EquipmentTypes { get => _equipmentTypes; set { _equipmentTypes = value; RaisePropertyChanged(() => EquipmentTypes); } }
    public EquipmentTypeItem SelectedEquipmentType { get => _selectedEquipmentType; set { _selectedEquipmentType = value; RaisePropertyChanged(() => SelectedEquipmentType); } }
    public string EquipmentId { get => _equipmentId; set { _equipmentId = value; RaisePropertyChanged(() => EquipmentId); } }

    /// <summary>
    /// The readings as typed; the page's number checks refuse text that is not a number.
    /// </summary>
    public string Temperature { get => _temperature; set { _temperature = value; RaisePropertyChanged(() => Temperature); } }
    public string Humidity { get => _humidity; set { _humidity = value; RaisePropertyChanged(() => Humidity); } }
    public string CO2Level { get => _co2Level; set { _co2Level = value; RaisePropertyChanged(() => CO2Level); } }
    public string FuelLevel { get => _fuelLevel; set { _fuelLevel = value; RaisePropertyChanged(() => FuelLevel); } }

    protected override int ReportId => (int)Models.Site.ReportType.TemperatureLog;
    protected override string SuccessMessage => AppResource.Temperature_Log_Submit_Success;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base task is started first and returned after the header is set and the equipment
        // types are requested.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Temperature_Log;
        // Not awaited, so EquipmentTypes stays null until the answer comes.
        CallApi(_temperatureLogService.GetEquipmentTypes,
            response => EquipmentTypes = new ObservableCollection<EquipmentTypeItem>((List<EquipmentTypeItem>)response.ProcessedData));
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        Validator.AddField(nameof(SelectedEquipmentType));
        Validator.AddField(nameof(EquipmentId));
        // Only the equipment, its id and the temperature are required. The other readings may be
        // left empty.
        Validator.AddField(nameof(Temperature));
        // The number checks: an empty reading is a number check passed.
        foreach (var reading in new[] { nameof(Temperature), nameof(Humidity), nameof(CO2Level), nameof(FuelLevel) })
            Validator.AddField(reading + "Number", true);
    }

    protected override void ClearFormInternal()
    {
        SelectedEquipmentType = null;
        // Assigned right to left, and each setter raises its own change.
        EquipmentId = Temperature = Humidity = CO2Level = FuelLevel = string.Empty;
        // Files may be null, in which case there is nothing to clear.
        Files?.Clear();
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // The validator makes Temperature required and numeric, so double.Parse always gets text.
        // The other readings go through Number, which sends null for an empty one rather than 0.
        // Parsing uses the current culture: in en-US, "21.5" gives 21.5. A null Files makes
        // IsAttachmentAdded false.
        return _temperatureLogService.CreateTemperatureLog(new CreateTemperatureLogRequest
        {
            ClientSiteId = ClientSiteId,
            EquipmentTypeId = SelectedEquipmentType.TypeDataId,
            EquipmentId = EquipmentId,
            Temperature = double.Parse(Temperature),
            Humidity = Number(Humidity),
            CO2Level = Number(CO2Level),
            FuelLevel = Number(FuelLevel),
            IsAttachmentAdded = Files?.Count > 0
        });
    }

    /// <summary>
    /// Parsed in the current culture, as the number check reads it.
    /// </summary>
    private static double? Number(string text) => string.IsNullOrEmpty(text) ? null : double.Parse(text);

    #endregion
}
