/*
 * Tests the lone worker safety checks end to end. WatchdogEndpoints.Issue creates a check in the
 * stub store, and OneSignal.Notifications.Deliver pushes it to the app, which shows a countdown
 * popup. Tapping the popup's single button checks in and marks the server log, while letting the
 * time run out closes the popup and sends a late alert over both HTTP and the SignalR hub. A late
 * alert the hub cannot take is kept as a WatchdogDto in Realm and sent once connectivity comes
 * back. Deliver's return value shows whether the app took a push, and it is false for a repeated
 * id or a signed-out user.
 */
using CommunityToolkit.Maui.Views;
using OfficerReports.ApiClient;
using OfficerReports.Models.LoneWorkerSafetyCheck;
using OfficerReports.StubApi.Endpoints;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.LoneWorkerSafetyCheck;
using OfficerReports.Views;
using OfficerReports.Views.LoneWorkerSafetyCheck;
using OneSignalSDK.DotNet;

namespace OfficerReports.Tests;

public class LoneWorkerSafetyCheckTests
{
    /// <summary>
    /// Returns the open popups of the check type only and ignores any others.
    /// </summary>
    private static List<LoneWorkerSafetyCheckNotification> Popups() =>
        PopupExtensions.OpenPopups.OfType<LoneWorkerSafetyCheckNotification>().ToList();

    /// <summary>
    /// The server issues a check to jdoe at site 1 and the push service delivers it.
    /// </summary>
    private static (int LogId, string NotificationId, Dictionary<string, object> Data) Push(AppDriver app, int allowedResponseTime)
    {
        // Issues the check for the two given ids with the allowed response time, in seconds
        // judging by the tests. It then delivers the check under a new notification id and returns
        // the id and data so a test can deliver the same notification again.
        var data = WatchdogEndpoints.Issue(app.Store, 1, 1, allowedResponseTime);
        var id = Guid.NewGuid().ToString();
        OneSignal.Notifications.Deliver(id, data);
        return ((int)data["loneWorkerSafetyCheckLogId"], id, data);
    }

    private static async Task<List<LoneWorkerSafetyCheckLogs>> OpenLogs(AppDriver app, SiteMenuViewModel siteMenu)
    {
        await app.Tap(siteMenu.LoneWorkerSafetyCheckCommand);
        await app.Page<LoneWorkerSafetyCheckView>();
        var logs = await app.ViewModel<LoneWorkerSafetyCheckViewModel>();
        await AppDriver.Until(() => logs.LoneWorkerSafetyCheckLogs != null, "the logs");
        // Copied to a list, so the asserts work on a snapshot of what the page loaded.
        return logs.LoneWorkerSafetyCheckLogs.ToList();
    }

    private static void TapCheckIn(LoneWorkerSafetyCheckNotification popup) =>
        ((Layout)popup.Content).Children.OfType<Button>().Single().SendClicked();

    private static async Task CheckIn(AppDriver app, LoneWorkerSafetyCheckNotification popup, int logId)
    {
        TapCheckIn(popup);
        // The log id from the push is the server's watchdogLogId, so polling waits for that log to
        // show the check-in.
        await AppDriver.Until(() => app.Records("watchdogLogs").Any(l => (int)l["watchdogLogId"] == logId && (bool)l["hasCheckedIn"]), "the check-in");
    }

    [Fact]
    public async Task TheLogListShowsTheOfficersChecks()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        Assert.True(siteMenu.IsLoneWorkerSafetyCheckVisible);

        var logs = await OpenLogs(app, siteMenu);

        Assert.Equal(2, logs.Count);
        Assert.All(logs, l => Assert.Equal(1, l.UserId));
        // These are the two seeded logs: the first has no answer, and the second was answered, so
        // it shows a response or a time instead.
        Assert.Equal("No response", logs[0].ResponseMessageOrLocalTime);
        Assert.True(logs[1].HasCheckedIn);
        Assert.NotEqual("No response", logs[1].ResponseMessageOrLocalTime);
    }

    [Fact]
    public async Task APushedCheckShowsTheCountdownAndCheckingInMarksTheLog()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);

        var (logId, _, _) = Push(app, 30);

        var popup = Assert.Single(Popups());
        // The countdown text appears on the label after the popup opens, so the test polls for it.
        await AppDriver.Until(() => popup.FindByName<Label>("timeLabel").Text?.StartsWith("Countdown: ") == true, "the countdown");
        await CheckIn(app, popup, logId);
        await AppDriver.Until(() => Popups().Count == 0, "the popup to close");
        // A second tap as the popup goes answers nothing more.
        TapCheckIn(popup);

        var logs = await OpenLogs(app, siteMenu);
        // The pushed check adds a third log, making two that are checked in.
        Assert.Equal(3, logs.Count);
        Assert.Equal(2, logs.Count(l => l.HasCheckedIn));
        Assert.Empty(app.Records("watchdogLateAlerts"));
    }

    [Fact]
    public async Task ACheckLeftUnansweredSendsTheLateAlertOverHttpAndTheHub()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        var signalR = app.Phone.Services.GetRequiredService<ISignalRClient>();
        // Waiting for the hub connection lets the late alert go out over the hub as well as HTTP.
        await AppDriver.Until(() => signalR.IsConnected, "the hub connection");

        // Gives only two seconds to answer and leaves them to run out.
        var (logId, _, _) = Push(app, 2);

        Assert.Single(Popups());
        await AppDriver.Until(() => app.Records("watchdogLateAlerts").Count == 2, "the late alerts");
        var alerts = app.Records("watchdogLateAlerts");
        // The two copies can arrive in either order, so their channels are sorted before
        // comparing.
        Assert.Equal(new[] { "http", "hub" }, alerts.Select(a => (string)a["via"]).Order());
        Assert.All(alerts, a => Assert.True((int)a["watchdogLogId"] == logId && (int)a["customerId"] == 100 && (int)a["userId"] == 1));
        Assert.Empty(Popups());
        // Running out closes the popup but leaves the log marked as not checked in.
        Assert.False((bool)app.Records("watchdogLogs").Single(l => (int)l["watchdogLogId"] == logId)["hasCheckedIn"]);
    }

    [Fact]
    public async Task ALateAlertTheHubMissedIsKeptAndSentOnceBackOnline()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        var signalR = app.Phone.Services.GetRequiredService<ISignalRClient>();
        await AppDriver.Until(() => signalR.IsConnected, "the hub connection");
        // With the hub disconnected its copy of the alert is kept, while the HTTP copy still goes
        // through.
        signalR.Disconnect();

        var (logId, _, _) = Push(app, 1);
        var realm = Helpers.RealmService.GetRealm();
        await AppDriver.Until(() => realm.All<WatchdogDto>().Any(), "the late alert kept in Realm");
        Assert.Equal(logId, realm.All<WatchdogDto>().Single().WatchdogLogId);
        Assert.Equal("http", (string)Assert.Single(app.Records("watchdogLateAlerts"))["via"]);

        signalR.Connect(null);
        // After reconnecting, switching connectivity off and on prompts the app to send the kept
        // alert over the hub.
        app.Phone.Connectivity.Online = false;
        app.Phone.Connectivity.Online = true;

        await AppDriver.Until(() => app.Records("watchdogLateAlerts").Any(a => (string)a["via"] == "hub"), "the late alert over the hub");
        // Once sent, the alert is removed from Realm.
        await AppDriver.Until(() => !realm.All<WatchdogDto>().Any(), "the sent alert to leave Realm");
    }

    [Fact]
    public async Task WithTheServerUnreachableALateAlertIsKeptAndACheckInStillClosesThePopup()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        var signalR = app.Phone.Services.GetRequiredService<ISignalRClient>();
        await AppDriver.Until(() => signalR.IsConnected, "the hub connection");
        // With the server stopped, the late alert cannot be delivered, so it is kept in Realm.
        await app.StopServer();

        var (logId, _, _) = Push(app, 1);
        var realm = Helpers.RealmService.GetRealm();
        await AppDriver.Until(() => realm.All<WatchdogDto>().Any(), "the late alert kept in Realm");
        Assert.Equal(logId, realm.All<WatchdogDto>().Single().WatchdogLogId);
        await AppDriver.Until(() => Popups().Count == 0, "the popup to close");

        Push(app, 30);
        // Checking in still closes the popup even though the server cannot record it.
        TapCheckIn(Assert.Single(Popups()));
        await AppDriver.Until(() => Popups().Count == 0, "the popup to close");
    }

    [Fact]
    public async Task TheSameNotificationTwiceShowsOnePopup()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        var (logId, id, data) = Push(app, 30);

        // Delivering the same id again is refused, so only one popup exists.
        Assert.False(OneSignal.Notifications.Deliver(id, data));

        var popup = Assert.Single(Popups());
        await CheckIn(app, popup, logId);
    }

    [Fact]
    public async Task SignedOutNoCheckIsShownAndTheHubIsLeft()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        var signalR = app.Phone.Services.GetRequiredService<ISignalRClient>();
        await AppDriver.Until(() => signalR.IsConnected, "the hub connection");
        await app.Tap(siteMenu.SignOutCommand);
        await app.Page<LoginView>();

        var data = WatchdogEndpoints.Issue(app.Store, 1, 1, 30);
        // After sign-out the app refuses the push, shows no popup and has already left the hub.
        Assert.False(OneSignal.Notifications.Deliver(Guid.NewGuid().ToString(), data));

        Assert.Empty(Popups());
        Assert.False(signalR.IsConnected);
    }
}
