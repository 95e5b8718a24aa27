using OfficerReports.ViewModels.ParkingViolation;

namespace OfficerReports.Views.ParkingViolation;

public partial class ParkingViolationDetailsView : OfficerReports.Views.Base.ContentPageBase
{
    /// <summary>
    /// Parameterless constructor, so the page can be created without injected dependencies.
    /// </summary>
    public ParkingViolationDetailsView()
    {
        // Must run first so XAML-declared controls exist before use.
        InitializeComponent();
    }
}
