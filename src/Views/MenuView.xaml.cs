/*
 * Builds the menu page and passes the logged-in user and tag-manager flag to its view model.
 */
using OfficerReports.Models.Authentication;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.Base;

namespace OfficerReports.Views;

public partial class MenuView
{
    public MenuView(User user, bool isTagManagerAvailable)
	{
		// This runs first; afterwards BindingContext must be a MenuViewModel, or the as-cast
		// yields null and the next call throws.
		InitializeComponent();
		(BindingContext as MenuViewModel).SetLoggedInUser(user, isTagManagerAvailable);
	}
}
