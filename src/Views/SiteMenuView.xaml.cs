/*
 * Code-behind for a page showing a site's menu. The constructor builds the XAML, gives the menu
 * option objects the page's binding context and passes the site to SiteMenuViewModel.SetSite. The
 * options sit outside the visual tree, so BindMenuOptions runs again whenever the binding context
 * changes. Private properties forward commands and visibility flags to the SiteMenuViewModel when
 * it is the binding context, and fall back to null or false otherwise. A DataTemplate built in
 * code renders each custom report entry as a ListItem.
 */
using System.Windows.Input;
using OfficerReports.Controls;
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
		// Binds the options to whatever context the XAML set up; the override below repeats this
		// when the context is later replaced.
		BindMenuOptions();
		SiteMenuViewModel.SetSite(site);
    }

    /// <summary>
    /// The menu options are not in the visual tree, so they get the page's view model here.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        BindMenuOptions();
    }

    private void BindMenuOptions()
    {
        // If MenuList or its ItemsSource is null, nothing is assigned, and OfType skips items that
        // are not SiteMenuOption.
        foreach (var option in MenuList?.ItemsSource?.OfType<SiteMenuOption>() ?? Enumerable.Empty<SiteMenuOption>())
            option.BindingContext = BindingContext;
    }

    /// <summary>
    /// The template of the custom report rows listed under the Reports option.
    /// </summary>
    public DataTemplate CustomReportTemplate => LoadDataTemplate();

    /// <summary>
    /// Null when the binding context is any other type.
    /// </summary>
    public SiteMenuViewModel Model => BindingContext as SiteMenuViewModel;

    private ICommand VacationReviewCommand => (BindingContext as SiteMenuViewModel)?.VacationReviewCommand;
    /// <summary>
    /// The getter yields false when the context is not the view model, and the setter drops the
    /// value in that case; the other flag pairs follow the same rule.
    /// </summary>
    private bool IsVacationReviewVisible { get => (BindingContext as SiteMenuViewModel)?.IsVacationReviewVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsVacationReviewVisible = value; } }

    private ICommand VisitorCheckInCommand => (BindingContext as SiteMenuViewModel)?.VisitorCheckInCommand;
    private bool IsVisitorCheckInVisible { get => (BindingContext as SiteMenuViewModel)?.IsVisitorCheckInVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsVisitorCheckInVisible = value; } }

    private ICommand VisitorCheckOutLogCommand => (BindingContext as SiteMenuViewModel)?.VisitorCheckOutLogCommand;
    private bool IsVisitorCheckOutLogVisible { get => (BindingContext as SiteMenuViewModel)?.IsVisitorCheckOutLogVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsVisitorCheckOutLogVisible = value; } }

    private ICommand LoneWorkerSafetyCheckCommand => (BindingContext as SiteMenuViewModel)?.LoneWorkerSafetyCheckCommand;
    private bool IsLoneWorkerSafetyCheckVisible { get => (BindingContext as SiteMenuViewModel)?.IsLoneWorkerSafetyCheckVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsLoneWorkerSafetyCheckVisible = value; } }

    private ICommand SwitchSiteCommand => (BindingContext as SiteMenuViewModel)?.SwitchSiteCommand;

    /// <summary>
    /// Reads 0, and ignores writes, when the view model has no UnreadMessageCount object.
    /// </summary>
    private int UnreadMessagesCount { get => (BindingContext as SiteMenuViewModel)?.UnreadMessageCount?.UnreadMessagesCount ?? default; set { if (BindingContext is SiteMenuViewModel vm && vm.UnreadMessageCount is { } unread) unread.UnreadMessagesCount = value; } }
    private ICommand ChatCommand => (BindingContext as SiteMenuViewModel)?.ChatCommand;
    private bool IsMessagingVisible { get => (BindingContext as SiteMenuViewModel)?.IsMessagingVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsMessagingVisible = value; } }

    private ICommand IdScanCommand => (BindingContext as SiteMenuViewModel)?.IdScanCommand;
    private bool IsIdScanVisible { get => (BindingContext as SiteMenuViewModel)?.IsIdScanVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsIdScanVisible = value; } }

    private ICommand SignOutCommand => (BindingContext as SiteMenuViewModel)?.SignOutCommand;

    private ICommand AsotLogCommand => (BindingContext as SiteMenuViewModel)?.AsotLogCommand;
    private bool IsAsotLogsVisible { get => (BindingContext as SiteMenuViewModel)?.IsAsotLogsVisible ?? default; set { if (BindingContext is SiteMenuViewModel vm) vm.IsAsotLogsVisible = value; } }

    private ICommand SosAlertCommand => (BindingContext as SiteMenuViewModel)?.SosAlertCommand;

    /// <summary>
    /// Each read of CustomReportTemplate builds a new DataTemplate, so callers do not share one
    /// instance.
    /// </summary>
    DataTemplate LoadDataTemplate() =>
        new DataTemplate(() =>
        {
            var listItem = new ListItem();
            // The source is the page, so the command comes from the page's view model rather than
            // from the row's item, which is passed as the parameter below.
            listItem.SetBinding(ListItem.CommandProperty, new Binding("BindingContext.CustomReportCommand", source: this));
            listItem.SetBinding(ListItem.CommandParameterProperty, new Binding("."));
            listItem.Icon = "custom_report";
            listItem.Style = FindStyle("ListItemMarginStyle");
            // The title binds to the DisplayName of the row's own item.
            listItem.SetBinding(ListItem.TitleProperty, new Binding(nameof(SiteMenuItem.DisplayName)));
            return listItem;
        });

    Style FindStyle(string key)
    {
        // Page resources win over application resources with the same key; a found value that is
        // not a Style gives null without trying the application dictionary.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value as Style;

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue as Style;

        // Reached when neither dictionary has the key, leaving the ListItem with a null Style.
        return null;
    }
}
