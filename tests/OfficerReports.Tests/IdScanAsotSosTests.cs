/*
 * Tests the ID scan, ASOT and SOS features against the stub server by running commands and reading
 * the records the server stored. The ID scan tests attach text files whose content is their own
 * name, so the expected Base64 image fields follow from those names. The SOS tests cover the
 * device position, an account's mimic position under a comma-decimal culture, a declined
 * confirmation, and an alert kept in Realm while offline and sent once connectivity returns. One
 * test swaps in a counting scroll-view handler to show that the ID scan page stops measuring once
 * it is left.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Handlers;
using OfficerReports.Models.SosAlert;
using OfficerReports.Services.Asot;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.IdScan;

namespace OfficerReports.Tests;

public class IdScanAsotSosTests
{
    /// <summary>
    /// Encodes the text's UTF-8 bytes as Base64, giving the value expected in an image field for a
    /// file holding that text.
    /// </summary>
    private static string Base64(string text) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));

    /// <summary>
    /// Opens the ID scan of site 1 and attaches a file of each given text.
    /// </summary>
    private static async Task<IdScanViewModel> OpenIdScan(AppDriver app, params string[] files)
    {
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.IdScanCommand);
        var scan = await app.ViewModel<IdScanViewModel>();
        foreach (var file in files)
            await app.AttachFile(file + ".jpg", file);
        return scan;
    }

    /// <summary>
    /// Taps Submit without waiting for any result, so callers poll the records or alerts
    /// themselves.
    /// </summary>
    private static async Task SubmitIdScan(AppDriver app, params string[] files) =>
        await app.Tap((await OpenIdScan(app, files)).SubmitCommand);

    [Fact]
    public async Task AnIdScanWithThreeFilesReachesTheVerificationService()
    {
        await using var app = await AppDriver.Start();
        await SubmitIdScan(app, "front", "back", "face");

        // The request goes out asynchronously, so the test polls until the server holds one
        // record.
        await AppDriver.Until(() => app.Records("idScans").Count == 1, "the verification request");
        var sent = app.Records("idScans").Single();
        Assert.Equal(Base64("front"), (string)sent["frontImageBase64"]);
        Assert.Equal(Base64("back"), (string)sent["backOrSecondImageBase64"]);
        Assert.Equal(Base64("face"), (string)sent["faceImageBase64"]);
        Assert.Equal("Bearer <ID_SCAN_SECRET_KEY>", (string)sent["authorization"]);
    }

    [Fact]
    public async Task AnIdScanTheServiceCannotBeReachedForIsReportedToTheOfficer()
    {
        await using var app = await AppDriver.Start();
        var scan = await OpenIdScan(app, "front", "back", "face");
        // The server stops after the page has opened, so only the submit runs into the unreachable
        // service.
        await app.StopServer();

        await app.Tap(scan.SubmitCommand);

        await app.AlertContaining("Something went wrong");
    }

    /// <summary>
    /// The platform's part of a scroll view: it counts the measures asked of it.
    /// </summary>
    private class MeasureCountingHandler : ViewHandler<IScrollView, object>
    {
        /// <summary>
        /// Raised by the command mapper each time the view sends InvalidateMeasure. The empty
        /// property mapper does nothing for any property.
        /// </summary>
        public int Measures;

        public MeasureCountingHandler() : base(new PropertyMapper<IScrollView, MeasureCountingHandler>(),
            new CommandMapper<IScrollView, MeasureCountingHandler> { [nameof(IView.InvalidateMeasure)] = (h, _, _) => h.Measures++ })
        {
        }

        protected override object CreatePlatformView() => new();
    }

    [Fact]
    public async Task TheIdScanPageStopsMeasuringOnceLeft()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.IdScanCommand);
        var handler = new MeasureCountingHandler();
        (await app.Page<Views.IdScan.IdScanView>()).FindByName<ScrollView>("mainScrollView").Handler = handler;
        // More than one measure shows that the page keeps asking for measures while it is shown.
        await AppDriver.Until(() => handler.Measures > 1, "the page to measure");

        await app.CurrentPage.Navigation.PopAsync();
        await app.Page<Views.SiteMenuView>();
        var left = handler.Measures;
        // After the page is left, the count must stay the same over a 2.5 second wait.
        await Task.Delay(2500);
        Assert.Equal(left, handler.Measures);
    }

    [Fact]
    public async Task AnIdScanWithTwoFilesSendsNothing()
    {
        await using var app = await AppDriver.Start();
        await SubmitIdScan(app, "front", "back");

        // A fixed wait gives any request time to arrive, and with only two files none should.
        await Task.Delay(500);
        Assert.Empty(app.Records("idScans"));
    }

    [Fact]
    public async Task TheAsotPageListsWhatTheServiceLoggedAndClearEmptiesIt()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);

        const string line = "ASOT sent for site 1 (Wi-Fi)";
        // Opening the site is enough to send the ASOT request, and only the end of the log line is
        // matched.
        await AppDriver.Until(() => AsotService.Logs.Any(l => l.EndsWith(line)), "the ASOT log line");
        var sent = Assert.Single(app.Records("asotRequests"));
        Assert.Equal(1, (int)sent["clientSiteId"]);
        Assert.Equal(1, (int)sent["senderUserId"]);

        await app.Tap(siteMenu.AsotLogCommand);
        var log = await app.ViewModel<AsotLogViewModel>();
        Assert.Contains(log.Logs, l => l.EndsWith(line));

        await app.Tap(log.ClearLogCommand);
        Assert.Empty(log.Logs);
        // AsotService.Logs is static, so clearing from the page also empties the service's own
        // list.
        Assert.Empty(AsotService.Logs);
    }

    [Fact]
    public async Task AnSosAlertReachesTheServerWithSiteAndPosition()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        // Set before the tap so the alert is sent with this position.
        app.Phone.Geolocation.Location = new Location(51.5, -0.12);

        await app.Tap(siteMenu.SosAlertCommand);

        await app.AlertContaining("SOS alert sent");
        Assert.Contains(app.Phone.Alerts, a => a.Message == "Send an SOS alert for this site?");
        var alert = Assert.Single(app.Records("sosAlerts"));
        Assert.Equal(1, (int)alert["clientSiteId"]);
        Assert.Equal(51.5, (double)alert["latitude"]);
        Assert.Equal(-0.12, (double)alert["longitude"]);
    }

    [Fact]
    public async Task AnSosAlertCarriesTheAccountsMimicPositionInACommaDecimalCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma. The mimic coordinates are strings with a
        // dot, and the asserts require exactly 48.137 and 11.575, so the app must not read them
        // with the current culture's separator.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            await using var app = await AppDriver.Start();
            lock (app.Store.Sync)
                app.Store["users"].Single(u => (int)u["userId"] == 1)["mimicData"] = new JsonObject { ["mimicLatitude"] = "48.137", ["mimicLongitude"] = "11.575" };
            var siteMenu = await SiteTests.OpenSite(app);

            await app.Tap(siteMenu.SosAlertCommand);

            await app.AlertContaining("SOS alert sent");
            var alert = Assert.Single(app.Records("sosAlerts"));
            Assert.Equal(48.137, (double)alert["latitude"]);
            Assert.Equal(11.575, (double)alert["longitude"]);
        }
        finally
        {
            // Restored in finally so that a failed assert does not leave the culture changed for
            // whatever runs next on this thread.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public async Task AnSosAlertDeclinedAtTheConfirmationSendsNothing()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        app.Phone.ConfirmAnswer = false;

        await app.Tap(siteMenu.SosAlertCommand);

        // Checked straight after the tap: a declined confirmation sends nothing.
        Assert.Empty(app.Records("sosAlerts"));
        Assert.DoesNotContain(app.Phone.Alerts, a => a.Message == "SOS alert sent");
    }

    [Fact]
    public async Task AnSosAlertMadeOfflineIsSentOnceOnline()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app, 2);
        app.Phone.Connectivity.Online = false;

        await app.Tap(siteMenu.SosAlertCommand);

        await app.AlertContaining("You are offline");
        // While offline, the alert for site 2 is kept in Realm instead of being sent.
        Assert.Equal(2, Helpers.RealmService.GetRealm().All<SosAlertRequestDto>().Single().ClientSiteId);
        Assert.Empty(app.Records("sosAlerts"));

        app.Phone.Connectivity.Online = true;
        // Going back online sends the kept alert without any further tap.
        await AppDriver.Until(() => app.Records("sosAlerts").Count == 1, "the kept alert to be sent");
        Assert.Equal(2, (int)app.Records("sosAlerts").Single()["clientSiteId"]);
    }
}
