/*
 * Shows a given policy manual by handing it to the view model after the XAML loads. A context of
 * another type makes Model null, and the constructor throws.
 */
using OfficerReports.ViewModels.PolicyManual;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.PolicyManual;

public partial class PolicyManualDetailView : ContentPageBase
{
    public PolicyManualDetailView(Models.PolicyManual.PolicyManual policyManual)
    {
        InitializeComponent();
        Model.PolicyManual = policyManual;
    }

    public PolicyManualDetailViewModel Model => BindingContext as PolicyManualDetailViewModel;
}
