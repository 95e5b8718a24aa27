using OfficerReports.Models.Site;
using OfficerReports.ViewModels;
using OfficerReports.Views.Base;
using Microsoft.Maui.Controls;

namespace OfficerReports.Views;

public partial class SiteMenuView : ContentPageBase
{
	public SiteMenuView(ClientSite site)
	{
		InitializeComponent();
		// SetSite is called on the type, not on BindingContext, so it must not depend on this
		// page's instance.
		SiteMenuViewModel.SetSite(site);
    }

    /// <summary>
    /// Null when BindingContext is unset or not a SiteMenuViewModel.
    /// </summary>
    public SiteMenuViewModel Model => BindingContext as SiteMenuViewModel;
}
