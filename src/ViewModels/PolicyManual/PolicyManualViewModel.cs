/*
 * Loads all policy manual groups when the page initializes, without waiting for them. It opens the
 * manual the officer picks: one with a file URL opens through the platform launcher, any other
 * opens on a detail page. The using placed inside the namespace is what makes PolicyManual name
 * the model class here rather than the enclosing namespace.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.PolicyManual;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.PolicyManual;

namespace OfficerReports.ViewModels.PolicyManual;

using OfficerReports.Models.PolicyManual;

public partial class PolicyManualViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IPolicyManualService _policyManualService;
    private ObservableCollection<PolicyManualGroup> _policyManuals;

    #endregion

    #region Constructor

    public PolicyManualViewModel(IPolicyManualService policyManualService)
    {
        _policyManualService = policyManualService;
    }

    #endregion

    #region Properties

    public ObservableCollection<PolicyManualGroup> PolicyManuals
    {
        get => _policyManuals;
        set
        {
            _policyManuals = value;
            RaisePropertyChanged(() => PolicyManuals);
        }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Policy_Manual;
        // Not awaited; PolicyManuals stays null until the callback replaces it with a new
        // collection built from the returned list.
        _ = CallApi(_policyManualService.GetAllPolicyManuals,
            response => PolicyManuals = new ObservableCollection<PolicyManualGroup>((List<PolicyManualGroup>)response.ProcessedData));
        return base.InitializeAsync(query);
    }

    #endregion

    #region Commands

    /// <summary>
    /// A manual that is a file opens in the phone's viewer; one held as text opens on its detail page.
    /// </summary>
    [RelayCommand]
    private Task SelectPolicy(PolicyManual policyManual)
    {
        // A null or empty FileUrl goes to the detail page instead; for example, FileUrl "" opens
        // the detail view.
        if (!string.IsNullOrEmpty(policyManual.FileUrl))
            return Launcher.OpenAsync(policyManual.FileUrl);

        return NavigationService.PushAsync(new PolicyManualDetailView(policyManual));
    }

    #endregion
}
