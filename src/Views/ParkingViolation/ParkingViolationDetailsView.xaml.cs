/*
 * Shows one parking violation record by passing it from the constructor to the page's view model.
 */
using OfficerReports.ViewModels.ParkingViolation;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.ParkingViolation;

public partial class ParkingViolationDetailsView : ContentPageBase
{
    public ParkingViolationDetailsView(ParkingViolationRecord parkingViolationRecord)
    {
        // This runs first because the next line reads BindingContext and expects it to already
        // hold a ParkingViolationDetailsViewModel.
        InitializeComponent();
        (BindingContext as ParkingViolationDetailsViewModel).ParkingViolationRecord = parkingViolationRecord;
    }
}
