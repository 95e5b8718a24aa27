/*
 * Shows parking violation search results by handing the search request and its response to the
 * page's bound view model.
 */
using OfficerReports.Models.ParkingViolation;
using OfficerReports.ViewModels.ParkingViolation;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.ParkingViolation;

public partial class ParkingViolationSearchResultView : ContentPageBase
{
    public ParkingViolationSearchResultView(ParkingViolationSearchRequest searchRequest, ParkingViolationSearchResult searchResponse)
    {
        InitializeComponent();
        // Model is null unless BindingContext already holds this view model, so these assignments
        // rely on it being set by this point.
        Model.SearchRequest = searchRequest;
        Model.SearchResponse = searchResponse;
    }
    
    public ParkingViolationSearchResultViewModel Model => BindingContext as ParkingViolationSearchResultViewModel;
}
