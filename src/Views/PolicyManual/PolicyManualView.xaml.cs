/*
 * Code-behind for the policy manual view: the constructor builds the XAML layout, and Model
 * returns the bound view model.
 */
using OfficerReports.Controls;
using OfficerReports.Models.PolicyManual;
using OfficerReports.ViewModels.PolicyManual;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.PolicyManual;

public partial class PolicyManualView
{
    public PolicyManualView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns null when BindingContext is unset or holds another type, because of the as cast.
    /// </summary>
    public PolicyManualViewModel Model => BindingContext as PolicyManualViewModel;
}
