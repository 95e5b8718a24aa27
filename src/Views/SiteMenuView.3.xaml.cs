using System.Windows.Input;
using OfficerReports.ViewModels;
using OfficerReports.Views.Base;

namespace OfficerReports.Views;

public partial class SiteMenuView : ContentPageBase
{
    /// <summary>
    /// Every member here reads through BindingContext each time it is used, so it follows whatever
    /// view model is set. While BindingContext is not a SiteMenuViewModel, commands come back null
    /// and flags come back false.
    /// </summary>
    private ICommand VacationReviewCommand => (BindingContext as SiteMenuViewModel)?.VacationReviewCommand;
    /// <summary>
    /// The setter writes through to the view model, and while BindingContext is another type it
    /// drops the value without error.
    /// </summary>
    private bool IsVacationReviewVisible { get => (BindingContext as SiteMenuViewModel)?.IsVacationReviewVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsVacationReviewVisible = value; } }

    private ICommand VisitorCheckInCommand => (BindingContext as SiteMenuViewModel)?.VisitorCheckInCommand;
    private bool IsVisitorCheckInVisible { get => (BindingContext as SiteMenuViewModel)?.IsVisitorCheckInVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsVisitorCheckInVisible = value; } }

    private ICommand VisitorCheckOutLogCommand => (BindingContext as SiteMenuViewModel)?.VisitorCheckOutLogCommand;
    private bool IsVisitorCheckOutLogVisible { get => (BindingContext as SiteMenuViewModel)?.IsVisitorCheckOutLogVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsVisitorCheckOutLogVisible = value; } }

    private ICommand LoneWorkerSafetyCheckCommand => (BindingContext as SiteMenuViewModel)?.LoneWorkerSafetyCheckCommand;
    private bool IsLoneWorkerSafetyCheckVisible { get => (BindingContext as SiteMenuViewModel)?.IsLoneWorkerSafetyCheckVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsLoneWorkerSafetyCheckVisible = value; } }

    /// <summary>
    /// Switch site, sign-out and SOS have no visibility flag here, so only their commands are
    /// forwarded.
    /// </summary>
    private ICommand SwitchSiteCommand => (BindingContext as SiteMenuViewModel)?.SwitchSiteCommand;

    /// <summary>
    /// Two levels can be missing here, the view model and its UnreadMessageCount. Either one being
    /// null makes the getter return 0 and the setter do nothing, so a count written before
    /// UnreadMessageCount exists is lost.
    /// </summary>
    private int UnreadMessagesCount { get => (BindingContext as SiteMenuViewModel)?.UnreadMessageCount?.UnreadMessagesCount ?? default; set { if (BindingContext is SiteMenuViewModel b && b.UnreadMessageCount is { } d) d.UnreadMessagesCount = value; } }
    private ICommand ChatCommand => (BindingContext as SiteMenuViewModel)?.ChatCommand;
    private bool IsMessagingVisible { get => (BindingContext as SiteMenuViewModel)?.IsMessagingVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsMessagingVisible = value; } }

    private ICommand IdScanCommand => (BindingContext as SiteMenuViewModel)?.IdScanCommand;
    private bool IsIdScanVisible { get => (BindingContext as SiteMenuViewModel)?.IsIdScanVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsIdScanVisible = value; } }

    private ICommand SignOutCommand => (BindingContext as SiteMenuViewModel)?.SignOutCommand;

    private ICommand AsotLogCommand => (BindingContext as SiteMenuViewModel)?.AsotLogCommand;
    private bool IsAsotLogsVisible { get => (BindingContext as SiteMenuViewModel)?.IsAsotLogsVisible ?? default; set { if (BindingContext is SiteMenuViewModel b) b.IsAsotLogsVisible = value; } }

    private ICommand SosAlertCommand => (BindingContext as SiteMenuViewModel)?.SosAlertCommand;
}
