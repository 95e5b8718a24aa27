/*
 * Builds the visitor check-out page and exposes its binding context as a typed view model.
 */
using OfficerReports.ViewModels.VisitorCheckInOut;

namespace OfficerReports.Views.VisitorCheckInOut;

public partial class VisitorCheckOutView
{
    public VisitorCheckOutView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns null when BindingContext is unset or is not a VisitorCheckOutViewModel.
    /// </summary>
    public VisitorCheckOutViewModel Model => BindingContext as VisitorCheckOutViewModel;
}
