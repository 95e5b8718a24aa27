using Microsoft.Maui.Controls;
using OfficerReports.Views.Base;
using OfficerReports.ViewModels.ParkingViolation;

namespace OfficerReports.Views.ParkingViolation;

public partial class ParkingViolationDetailsView : ContentPageBase
{
    public ParkingViolationDetailsView()
    {
        // BindingContext is not set here; the XAML auto-wires the view model.
        InitializeComponent();
    }
}
