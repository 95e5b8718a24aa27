/*
 * Holds one policy manual for the detail page and raises a change notice when it is set;
 * initialize only sets the header. The using placed inside the namespace makes PolicyManual name
 * the model type here.
 */
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.PolicyManual;

using OfficerReports.Models.PolicyManual;

public class PolicyManualDetailViewModel : ViewModelBase
{
    private PolicyManual _policyManual;

    public PolicyManual PolicyManual
    {
        get => _policyManual;
        set
        {
            _policyManual = value;
            RaisePropertyChanged(() => PolicyManual);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Policy_Manual_Detail;
        return base.InitializeAsync(query);
    }
}
