using CommunityToolkit.Maui.Views;

namespace OfficerReports.Services.Navigation;

public interface INavigationService
{
    Task PushAsync(Page page, bool animated = true);
    Task PopAsync(bool animated = true);
    Task PopToRootAsync(bool animated = true);

    /// <summary>
    /// Starts a new navigation stack with this page, as signing in or out does.
    /// </summary>
    void SetRootPage(Page page);

    Task<object> ShowPopupAsync(Popup popup);
}
