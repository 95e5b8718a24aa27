/*
 * Backs the parking violation search form. On initialize it loads the violation types for the
 * picker without waiting for them. Submit builds a first-page request for the current site from
 * the optional type and the plate number. On success it pushes the result view, handing it both
 * that request and the first page so the result view can fetch later pages. Clear resets the two
 * criteria.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.ParkingViolation;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.ParkingViolation;

namespace OfficerReports.ViewModels.ParkingViolation;

public partial class ParkingViolationSearchViewModel : ViewModelBase
{
    /// <summary>
    /// Page size for the first request; the result view copies SearchRequest.PageSize, so every
    /// later page uses it too.
    /// </summary>
    public const int PageSize = 10;

    #region DataMembers

    private readonly IParkingViolationService _parkingViolationService;
    private ObservableCollection<ParkingViolationTypeItem> _parkingViolationTypes;
    private ParkingViolationTypeItem _selectedParkingViolationType;
    private string _licensePlateNumber;

    #endregion

    #region Constructor

    public ParkingViolationSearchViewModel(IParkingViolationService parkingViolationService)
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

    public string LicensePlateNumber
    {
        get => _licensePlateNumber;
        set { _licensePlateNumber = value; RaisePropertyChanged(() => LicensePlateNumber); }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Parking_Violation_Search;
        // Not awaited, so the picker list is null until the callback replaces it.
        CallApi(_parkingViolationService.GetParkingViolationTypes,
            response => ParkingViolationTypes = new ObservableCollection<ParkingViolationTypeItem>(((ParkingViolationType)response.ProcessedData).Data));
        return base.InitializeAsync(query);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Searches the site's violations by the criteria given and shows the first page found.
    /// </summary>
    [RelayCommand]
    private Task Submit()
    {
        // An unselected type sends a null type id, and the plate is sent as typed, which may be
        // null or empty.
        var request = new ParkingViolationSearchRequest
        {
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            ParkingViolationTypeId = SelectedParkingViolationType?.TypeDataId,
            LicensePlateNumber = LicensePlateNumber,
            PageNumber = 1,
            PageSize = PageSize
        };
        // The result view is pushed only from the success callback.
        return CallApi(() => _parkingViolationService.SearchParkingViolations(request),
            response => NavigationService.PushAsync(new ParkingViolationSearchResultView(request, (ParkingViolationSearchResult)response.ProcessedData)));
    }

    [RelayCommand]
    private void Clear()
    {
        // The loaded type list is left in place; only the choices are reset.
        SelectedParkingViolationType = null;
        LicensePlateNumber = string.Empty;
    }

    #endregion
}
