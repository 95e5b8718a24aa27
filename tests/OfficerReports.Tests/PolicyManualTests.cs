/*
 * Checks policy manuals and post orders as an officer sees them. Manuals load into groups by main
 * category. A manual opens either a detail page with its text or its file through the phone
 * launcher. Post orders list only the current site's orders, and this still holds after switching
 * to another site.
 */
using OfficerReports.ViewModels.PolicyManual;
using OfficerReports.ViewModels.PostOrder;
using OfficerReports.Views.PolicyManual;
using OfficerReports.Views.PostOrder;
using OfficerReports.Views.Site;

namespace OfficerReports.Tests;

public class PolicyManualTests
{
    /// <summary>
    /// PolicyManuals stays null until the manuals have loaded, so the method waits for it before
    /// returning the view model.
    /// </summary>
    private static async Task<PolicyManualViewModel> Manuals(AppDriver app)
    {
        var manuals = await app.ViewModel<PolicyManualViewModel>();
        await AppDriver.Until(() => manuals.PolicyManuals != null, "the manuals");
        return manuals;
    }

    [Fact]
    public async Task AManualOpensAsItsTextOrItsFile()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.PolicyManualCommand);
        var page = await app.Page<PolicyManualView>();
        // Flattening the groups lets a manual be found by its subcategory, whatever its category.
        var all = (await Manuals(app)).PolicyManuals.SelectMany(g => g).ToList();

        // A manual that has text opens the detail page with that text and launches nothing.
        await app.Tap(page.Model.SelectPolicyCommand, all.Single(m => m.PolicyManualSubCategory == "Fire evacuation"));
        var detail = await app.ViewModel<PolicyManualDetailViewModel>();
        Assert.StartsWith("Sound the alarm", detail.PolicyManual.Description);
        Assert.Equal("Policy Manual Detail", detail.HeaderTitle);
        Assert.Empty(app.Phone.Launcher.Opened);

        await app.CurrentPage.Navigation.PopAsync();
        // A manual that has a file is handed to the launcher by URL, and the list page stays
        // current.
        await app.Tap(page.Model.SelectPolicyCommand, all.Single(m => m.PolicyManualSubCategory == "First aid"));
        Assert.Equal("http://127.0.0.1:5080/files/first-aid.pdf", Assert.Single(app.Phone.Launcher.Opened).ToString());
        Assert.Same(page, app.CurrentPage);
    }

    [Fact]
    public async Task TheMainMenusManualsAreGroupedByMainCategoryEvenWhenACategoryComesBackLater()
    {
        await using var app = await AppDriver.Start();
        var menu = await SignInTests.SignIn(app);
        await app.Tap(menu.PolicyManualCommand);
        var page = await app.Page<PolicyManualView>();
        var groups = (await Manuals(app)).PolicyManuals;

        // Only two groups appear, in order and with their ids, and the first group holds both of
        // its manuals in order. So a category that appears again later in the data joins its first
        // group instead of starting a new one.
        Assert.Equal(new[] { "Safety", "Conduct" }, groups.Select(g => g.CategoryName));
        Assert.Equal(new[] { 1, 2 }, groups.Select(g => g.CategoryId));
        Assert.Equal(new[] { "Fire evacuation", "First aid" }, groups[0].Select(m => m.PolicyManualSubCategory));
        // The page's CollectionView must be bound to the same grouped collection the view model
        // holds.
        Assert.Same(groups, ((CollectionView)page.Content).ItemsSource);
    }

    /// <summary>
    /// Opens post orders from the given site menu, waits until they have loaded and returns their
    /// titles in list order.
    /// </summary>
    private static async Task<List<string>> PostOrderTitles(AppDriver app, ViewModels.SiteMenuViewModel siteMenu)
    {
        await app.Tap(siteMenu.PostOrderCommand);
        await app.Page<PostOrderView>();
        var postOrders = await app.ViewModel<PostOrderViewModel>();
        await AppDriver.Until(() => postOrders.PostOrders != null, "the post orders");
        return postOrders.PostOrders.Select(o => o.Title).ToList();
    }

    [Fact]
    public async Task PostOrdersListTheSitesOrders()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);

        Assert.Equal(new[] { "Gate patrol", "Visitor badges" }, await PostOrderTitles(app, siteMenu));
    }

    [Fact]
    public async Task AfterSwitchingSitesTheOtherSitesOrdersAreNotListed()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        // The first site's orders are loaded first, so any list left over from site 1 would show
        // up after the switch.
        await PostOrderTitles(app, siteMenu);
        await app.CurrentPage.Navigation.PopAsync();
        await app.Tap(siteMenu.SwitchSiteCommand);
        await app.Page<SiteListView>();
        var list = await app.ViewModel<ViewModels.Site.SiteListViewModel>();
        // Site 2 is chosen from the list, and its menu is the one used next.
        await app.Tap(list.SelectSiteCommand, list.Sites.Single(s => s.ClientSiteId == 2));

        var titles = await PostOrderTitles(app, await app.ViewModel<ViewModels.SiteMenuViewModel>());

        Assert.Equal(new[] { "Loading dock" }, titles);
    }
}
