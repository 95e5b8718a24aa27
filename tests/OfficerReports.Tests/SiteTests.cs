/*
 * Checks choosing a work site and what the site menu then offers: which options are visible for
 * each site, master data kept in Realm, switching sites and signing out from a site. OpenSite is
 * the shared entry point that other test classes use to reach a site menu after signing in.
 */
using OfficerReports.Models.Site;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.Site;
using OfficerReports.Views;
using OfficerReports.Views.Site;

namespace OfficerReports.Tests;

public class SiteTests
{
    /// <summary>
    /// Signs in, opens Select work site and chooses the site: the site menu it opens.
    /// </summary>
    public static async Task<SiteMenuViewModel> OpenSite(AppDriver app, int clientSiteId = 1, string userName = "jdoe", string password = "Secret#1")
    {
        var menu = await SignInTests.SignIn(app, userName, password);
        await app.Tap(menu.SelectWorkSiteCommand);
        var list = await app.ViewModel<SiteListViewModel>();
        // The method waits for at least one site before looking up the requested one; Single fails
        // if that id is not listed.
        await AppDriver.Until(() => list.Sites?.Count > 0, "the sites");
        await app.Tap(list.SelectSiteCommand, list.Sites.Single(s => s.ClientSiteId == clientSiteId));
        await app.Page<SiteMenuView>();
        return await app.ViewModel<SiteMenuViewModel>();
    }

    [Fact]
    public async Task TheSiteListShowsTheOfficersSitesAndASiteOpensItsMenu()
    {
        await using var app = await AppDriver.Start();
        var menu = await SignInTests.SignIn(app);
        await app.Tap(menu.SelectWorkSiteCommand);
        var list = await app.ViewModel<SiteListViewModel>();
        await AppDriver.Until(() => list.Sites != null, "the sites");

        Assert.Equal(new[] { "Main Gate", "Warehouse B" }, list.Sites.Select(s => s.SiteName));

        // Picking Warehouse B opens its menu and stores it as the static chosen site.
        await app.Tap(list.SelectSiteCommand, list.Sites[1]);
        var siteMenu = await app.ViewModel<SiteMenuViewModel>();

        Assert.Equal("Warehouse B", SiteMenuViewModel.Site.SiteName);
        // For Warehouse B, daily activity, site check and post orders are shown, while clock
        // in/out, messaging and ID scan are hidden.
        Assert.True(siteMenu.IsDailyActivityReportVisible);
        Assert.True(siteMenu.ShowSiteCheckOption);
        Assert.True(siteMenu.IsPostOrderVisible);
        Assert.False(siteMenu.IsClockInOutVisible);
        Assert.False(siteMenu.IsMessagingVisible);
        Assert.False(siteMenu.IsIdScanVisible);

        // The view's MenuList options must match the view model's flags and share its commands.
        var options = ((SiteMenuView)app.CurrentPage).FindByName<CollectionView>("MenuList").ItemsSource.Cast<SiteMenuOption>().ToList();
        Assert.True(options.Single(o => o.Name == "DailyActivityReport").IsVisible);
        Assert.False(options.Single(o => o.Name == "ClockInOut").IsVisible);
        Assert.Same(siteMenu.SwitchSiteCommand, options.Single(o => o.Name == "SwitchSite").Command);
    }

    [Fact]
    public async Task ChoosingASiteKeepsItsMasterDataAndSwitchSitesGoesBack()
    {
        await using var app = await AppDriver.Start();
        // Master data added to the store before the site opens is kept in Realm as JSON after the
        // site is chosen.
        app.Store["masterData"].Add(new System.Text.Json.Nodes.JsonObject { ["name"] = "officers", ["value"] = new System.Text.Json.Nodes.JsonArray("John Doe") });
        var siteMenu = await OpenSite(app);

        Assert.True(siteMenu.IsClockInOutVisible);
        Assert.True(siteMenu.IsIdScanVisible);
        var kept = Helpers.RealmService.GetRealm().All<MasterDataDto>().Single();
        Assert.Contains("John Doe", kept.Json);

        await app.Tap(siteMenu.SwitchSiteCommand);
        await app.Page<SiteListView>();
    }

    [Fact]
    public async Task SignOutFromTheSiteMenuLogsTheSite()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await OpenSite(app, 2);

        // Declining the confirmation keeps the site menu current and logs no sign-out.
        app.Phone.ConfirmAnswer = false;
        await app.Tap(siteMenu.SignOutCommand);
        Assert.IsType<SiteMenuView>(app.CurrentPage);
        Assert.Empty(app.Records("signOutLogs"));

        app.Phone.ConfirmAnswer = true;
        // Accepting signs out to the login page and logs the sign-out once, with site 2.
        await app.Tap(siteMenu.SignOutCommand);
        await app.Page<LoginView>();
        Assert.Single(app.Records("signOutLogs"), l => (int)l["clientSiteId"] == 2);
    }
}
