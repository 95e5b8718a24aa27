/*
 * Shows parking violation search results and pages through them. Setting SearchResponse seeds the
 * list from the first page. LoadMoreRecords asks for the page after SearchRequest.PageNumber with
 * the same criteria and appends what comes back. SearchRequest advances only when a page is
 * actually loaded. Both SearchRequest and SearchResponse must be set before LoadMoreRecords runs.
 * Selecting a record pushes its details view.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.ParkingViolation;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.ParkingViolation;

namespace OfficerReports.ViewModels.ParkingViolation;

public partial class ParkingViolationSearchResultViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IParkingViolationService _parkingViolationService;
    private ParkingViolationSearchResult _searchResponse;
    private ObservableCollection<ParkingViolationRecord> _parkingViolations = new();

    #endregion

    #region Constructor

    public ParkingViolationSearchResultViewModel(IParkingViolationService parkingViolationService)
    {
        _parkingViolationService = parkingViolationService;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The criteria searched by; its PageNumber is the last page loaded.
    /// </summary>
    public ParkingViolationSearchRequest SearchRequest { get; set; }

    /// <summary>
    /// The first page found: its records are listed.
    /// </summary>
    public ParkingViolationSearchResult SearchResponse
    {
        get => _searchResponse;
        set
        {
            _searchResponse = value;
            // A null response or null Records yields an empty list. The list is replaced through
            // the ParkingViolations setter, so the view gets a change notice.
            ParkingViolations = new ObservableCollection<ParkingViolationRecord>(value?.Records ?? []);
        }
    }

    public ObservableCollection<ParkingViolationRecord> ParkingViolations
    {
        get => _parkingViolations;
        set { _parkingViolations = value; RaisePropertyChanged(() => ParkingViolations); }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Parking_Violation_Search;
        return base.InitializeAsync(query);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Adds the next page while fewer than all the violations found are listed.
    /// </summary>
    [RelayCommand]
    private Task LoadMoreRecords()
    {
        // TotalCount comes from the first page only. With 23 found and pages of 10, the list holds
        // 10, then 20, then 23, and the next call stops here.
        if (ParkingViolations.Count >= SearchResponse.TotalCount)
            return Task.CompletedTask;

        // The criteria are copied into a new request instead of changing SearchRequest, so a
        // failed call leaves the saved page number where it was.
        var request = new ParkingViolationSearchRequest
        {
            ClientSiteId = SearchRequest.ClientSiteId,
            ParkingViolationTypeId = SearchRequest.ParkingViolationTypeId,
            LicensePlateNumber = SearchRequest.LicensePlateNumber,
            PageNumber = SearchRequest.PageNumber + 1,
            PageSize = SearchRequest.PageSize
        };
        return CallApi(() => _parkingViolationService.SearchParkingViolations(request), response =>
        {
            // The saved request moves to the new page number only inside the success callback.
            SearchRequest = request;
            foreach (var record in ((ParkingViolationSearchResult)response.ProcessedData).Records)
                ParkingViolations.Add(record);
        });
    }

    [RelayCommand]
    private Task SelectParkingViolation(ParkingViolationRecord record) =>
        NavigationService.PushAsync(new ParkingViolationDetailsView(record));

    #endregion
}
