/*
 * Navigates within the application's first window. Pushes and pops use that window page's
 * INavigation, a new root page is wrapped in a NavigationPage, and popups open on the visible
 * page. Without a window or page, each call does nothing and completes, or gives null for a popup.
 */
using CommunityToolkit.Maui.Views;

namespace OfficerReports.Services.Navigation;

public class NavigationService : INavigationService
{
    private static Window Window => Application.Current?.Windows.FirstOrDefault();

    private static INavigation Navigation => Window?.Page?.Navigation;

    public Task PushAsync(Page page, bool animated = true)
    {
        return Navigation?.PushAsync(page, animated) ?? Task.CompletedTask;
    }

    public Task PopAsync(bool animated = true)
    {
        var navigation = Navigation;
        // With only the root page on the stack the pop is skipped, so the root page is never
        // removed this way.
        return navigation == null || navigation.NavigationStack.Count < 2
            ? Task.CompletedTask
            : navigation.PopAsync(animated);
    }

    public Task PopToRootAsync(bool animated = true)
    {
        return Navigation?.PopToRootAsync(animated) ?? Task.CompletedTask;
    }

    public void SetRootPage(Page page)
    {
        var window = Window;
        if (window != null)
            window.Page = new NavigationPage(page);
    }

    public Task<object> ShowPopupAsync(Popup popup)
    {
        var page = Window?.Page;
        if (page is NavigationPage navigationPage)
            page = navigationPage.CurrentPage;
        return page == null ? Task.FromResult<object>(null) : page.ShowPopupAsync(popup);
    }
}
