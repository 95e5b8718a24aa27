/*
 * Drives the app end to end through an AppDriver to test NFC tour-stop tags. It covers writing a
 * seeded stop to a blank tag in the tag manager and reading it back, and the notice for an empty
 * tag. It also covers scanning a stop tag in the tour tracker online, offline, and with an
 * unsupported tag. Each test starts its own app and hands tags to the fake reader with
 * CrossNFC.Current.Hold. Scan results are checked in the view model and in the server records or
 * the local Realm store.
 */
using System.Text;
using OfficerReports.Models.TourTracker;
using OfficerReports.ViewModels.Site;
using OfficerReports.ViewModels.TagManager;
using OfficerReports.ViewModels.TourTracker;
using OfficerReports.Views.TagManager;
using Plugin.NFC;

namespace OfficerReports.Tests;

public class TourTrackerTests
{
    /// <summary>
    /// Tag payload for the seeded stop with id 1; the scan tests expect its name as the last scan
    /// and its message in an alert.
    /// </summary>
    private const string NorthFence = "{\"i\":1,\"n\":\"North Fence\",\"m\":\"Check the fence line for damage\"}";

    /// <summary>
    /// Wraps the JSON in one NDEF record under a fixed tag id; passing supported: false marks a tag
    /// the tracker must refuse.
    /// </summary>
    private static TagInfo StopTag(string json, bool supported = true) =>
        new("04:11:22", new NFCNdefRecord { Payload = Encoding.UTF8.GetBytes(json) }) { IsSupported = supported };

    /// <summary>
    /// Sets connectivity after the site opens but before the tracker opens, so the tracker sees
    /// that state. It then waits for the connection type to be filled in and starts reading, so a
    /// tag held afterwards is picked up.
    /// </summary>
    private static async Task<TourTrackerViewModel> OpenTourTracker(AppDriver app, bool online = true)
    {
        var siteMenu = await SiteTests.OpenSite(app);
        app.Phone.Connectivity.Online = online;
        await app.Tap(siteMenu.TourTrackerCommand);
        var tracker = await app.ViewModel<TourTrackerViewModel>();
        await AppDriver.Until(() => tracker.ConnectionType != null, "the connection type");
        await app.Tap(tracker.ReadNFCTagCommand);
        return tracker;
    }

    [Fact]
    public async Task ASeededStopWrittenToATagReadsBackInTheReader()
    {
        await using var app = await AppDriver.Start();
        var menu = await SignInTests.SignIn(app);
        await app.Tap(menu.OpenTagManagerCommand);
        var manager = await app.ViewModel<TagManagerViewModel>();
        await app.Tap(manager.WriteNFCTagCommand);
        var sites = await app.ViewModel<SiteListViewModel>();
        await AppDriver.Until(() => sites.Sites?.Count > 0, "the sites");
        await app.Tap(sites.SelectSiteCommand, sites.Sites.Single(s => s.ClientSiteId == 1));
        var stops = await app.ViewModel<SiteTourStopListViewModel>();
        Assert.Equal(new[] { "North Fence", "Loading Dock" }, stops.Stops.Select(s => s.TourStopName));

        // Picks the second seeded stop, Loading Dock, whose id 2 and message are asserted after
        // the read.
        await app.Tap(stops.SelectStopCommand, stops.Stops[1]);
        await app.Page<TagWriterView>();
        // The tag starts with no record, so the later read can only find what the writer put on
        // it.
        var tag = new TagInfo("04:A1:B2");
        CrossNFC.Current.Hold(tag);
        await app.AlertContaining("WriteOperationSuccessful");

        // Three pops leave the pages opened after the tag manager; the next line waits until the
        // tag manager view is showing again.
        for (var i = 0; i < 3; i++)
            await app.CurrentPage.Navigation.PopAsync();
        await app.Page<TagManagerView>();
        await app.Tap(manager.ReadNFCTagCommand);
        var reader = await app.ViewModel<TagReaderViewModel>();
        CrossNFC.Current.Hold(tag);

        Assert.Equal("04:A1:B2", reader.TagId);
        Assert.Equal(2, reader.StopTagInformation.TourStopId);
        Assert.Equal("Make sure the dock doors are shut", reader.StopTagInformation.MessageToOfficer);
    }

    [Fact]
    public async Task AnEmptyTagShowsItsNoticeInTheReader()
    {
        await using var app = await AppDriver.Start();
        var menu = await SignInTests.SignIn(app);
        await app.Tap(menu.OpenTagManagerCommand);
        await app.Tap((await app.ViewModel<TagManagerViewModel>()).ReadNFCTagCommand);
        var reader = await app.ViewModel<TagReaderViewModel>();

        CrossNFC.Current.Hold(new TagInfo("04:A1:B2"));

        await app.AlertContaining("This tag is empty");
        Assert.Null(reader.StopTagInformation);
    }

    [Fact]
    public async Task AScannedTagIsTheLastScanAndHeldByTheServer()
    {
        await using var app = await AppDriver.Start();
        var tracker = await OpenTourTracker(app);

        CrossNFC.Current.Hold(StopTag(NorthFence));

        await app.AlertContaining("Check the fence line for damage");
        // Lets pending work settle, so the last scan and the server records are checked only after
        // the scan has been handled.
        await app.Idle();
        Assert.Equal("North Fence", tracker.LastScan.TourStopName);
        var scan = Assert.Single(app.Records("tourStopScans"));
        Assert.Equal(1, (int)scan["tourStopId"]);
        Assert.Equal(1, (int)scan["userId"]);

        // Previous scans are shown in an alert, so finding the stop name there shows the scan is
        // listed.
        await app.Tap(tracker.PreviousScansCommand);
        await app.AlertContaining("North Fence");
    }

    [Fact]
    public async Task AnUnsupportedTagIsNotScanned()
    {
        await using var app = await AppDriver.Start();
        var tracker = await OpenTourTracker(app);

        CrossNFC.Current.Hold(StopTag(NorthFence, supported: false));

        await app.AlertContaining("This tag or app is not supported");
        Assert.Null(tracker.LastScan);
        Assert.Empty(app.Records("tourStopScans"));
    }

    [Fact]
    public async Task AnOfflineScanIsKeptInRealm()
    {
        await using var app = await AppDriver.Start();
        var tracker = await OpenTourTracker(app, online: false);
        Assert.Equal("No internet", tracker.ConnectionType);

        CrossNFC.Current.Hold(StopTag(NorthFence));

        await app.AlertContaining("Check the fence line for damage");
        await app.Idle();
        Assert.Equal("North Fence", tracker.LastScan.TourStopName);
        // Offline, the scan is kept in the local Realm store as a TourStopScanDto, and no server
        // record is made.
        Assert.Equal(1, Assert.Single(Helpers.RealmService.GetRealm().All<TourStopScanDto>()).TourStopId);
        Assert.Empty(app.Records("tourStopScans"));
    }
}
