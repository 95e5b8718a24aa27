/*
 * Backs the main menu. It holds the signed-in officer and whether the tag manager entry is
 * offered. Each generated command pushes a new instance of one feature page. It also signs the
 * officer out after a confirmation. LoggedInUser has a private setter, so it changes only in
 * SetLoggedInUser and SignOutUser. SignOutUser is static and internal so it can run without a menu
 * instance, taking its services as arguments and resolving the rest from App.ServiceProvider.
 */
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views;
using OfficerReports.Views.PolicyManual;
using OfficerReports.Views.Scheduler;
using OfficerReports.Views.Site;
using OfficerReports.Views.TagManager;
using OfficerReports.Views.Vacation;

namespace OfficerReports.ViewModels;

public partial class MenuViewModel : ViewModelBase
{
    private readonly IUserService _userService;
    private readonly IOneSignalNotificationService _oneSignalNotificationService;
    private bool _isTagManagerAvailable;

    public MenuViewModel(IUserService userService, IOneSignalNotificationService oneSignalNotificationService)
    {
        _userService = userService;
        _oneSignalNotificationService = oneSignalNotificationService;
    }

    /// <summary>
    /// The signed-in officer; cached values are kept apart per officer by this id.
    /// </summary>
    public static Models.Authentication.User LoggedInUser { get; private set; }

    public bool IsTagManagerAvailable
    {
        get => _isTagManagerAvailable;
        set
        {
            _isTagManagerAvailable = value;
            RaisePropertyChanged(() => IsTagManagerAvailable);
        }
    }

    /// <summary>
    /// Sets both values together; the static user outlives this view model instance.
    /// </summary>
    public void SetLoggedInUser(Models.Authentication.User user, bool isTagManagerAvailable)
    {
        LoggedInUser = user;
        IsTagManagerAvailable = isTagManagerAvailable;
    }

    /// <summary>
    /// RelayCommand generates an ICommand property named after each method, e.g.
    /// ViewSchedulerCommand, and every tap builds a fresh view.
    /// </summary>
    [RelayCommand]
    private Task ViewScheduler() => NavigationService.PushAsync(new SchedulerView());

    [RelayCommand]
    private Task SelectWorkSite() => NavigationService.PushAsync(new SiteListView());

    [RelayCommand]
    private Task PolicyManual() => NavigationService.PushAsync(new PolicyManualView());

    [RelayCommand]
    private Task VacationRequest() => NavigationService.PushAsync(new VacationRequestView());

    [RelayCommand]
    private Task VacationReview() => NavigationService.PushAsync(new VacationReviewView());

    [RelayCommand]
    private Task OpenTagManager() => NavigationService.PushAsync(new TagManagerView());

    [RelayCommand]
    private async Task SignOut()
    {
        // A declined confirmation ends the command with nothing changed.
        if (!await DialogService.Confirm(AppResource.Logout_Confirmation))
            return;

        // The menu has no site in context, so 0 is passed as the site id.
        await SignOutUser(_userService, _oneSignalNotificationService, 0);
    }

    /// <summary>
    /// Logs the sign-out on the server from the given site, stops the officer's notifications and
    /// safety check connection and returns to the sign-in page.
    /// </summary>
    internal static async Task SignOutUser(IUserService userService, IOneSignalNotificationService oneSignalNotificationService, int clientSiteId)
    {
        // The server sign-out is awaited first; if it throws, none of the local teardown below
        // runs and the officer stays signed in locally.
        await userService.SignOut(clientSiteId);
        oneSignalNotificationService.Logout();
        // Resolved from the app container because the method is static and has no injected fields.
        App.ServiceProvider.GetRequiredService<Services.LoneWorkerSafetyCheck.ILoneWorkerSafetyCheckNotificationService>().Destroy();
        App.ServiceProvider.GetRequiredService<Services.Asot.IAsotService>().Destroy();
        // The user is cleared before the root is replaced, so the new sign-in page starts with no
        // officer set.
        LoggedInUser = null;
        App.ServiceProvider.GetRequiredService<Services.Navigation.INavigationService>().SetRootPage(new LoginView());
    }
}
