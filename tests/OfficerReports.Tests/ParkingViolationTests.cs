/*
 * Drives the parking violation screens end to end through an AppDriver: each test starts the app,
 * opens a site with SiteTests.OpenSite, then reports or searches and checks both the view models
 * and the records held on the server. Report and Search both start from the site menu, so a test
 * must be back on SiteMenuView before it calls either one again. That is why the first test waits
 * for that page after each report. The offline test checks the Realm cache first, then checks the
 * server once connectivity returns.
 */
using OfficerReports.Models.ParkingViolation;
using OfficerReports.ViewModels.ParkingViolation;
using OfficerReports.Views;
using OfficerReports.Views.ParkingViolation;

namespace OfficerReports.Tests;

public class ParkingViolationTests
{
    /// <summary>
    /// Fills in a report from the site menu and submits it. Every test report uses the second
    /// violation type, the same TypeIfOther text and a towed vehicle, so a caller only varies the
    /// plate and make. The method returns without waiting for the outcome, so each caller decides
    /// which page or alert to expect.
    /// </summary>
    private static async Task<ParkingViolationReportViewModel> Report(AppDriver app, string plate, string make)
    {
        await app.Tap((await app.ViewModel<ViewModels.SiteMenuViewModel>()).ParkingViolationReportCommand);
        var report = await app.ViewModel<ParkingViolationReportViewModel>();
        // The types load after the page opens, so reading index 1 before both have arrived would
        // fail.
        await AppDriver.Until(() => report.ParkingViolationTypes?.Count == 2, "the violation types");
        report.SelectedParkingViolationType = report.ParkingViolationTypes[1];
        report.LicensePlateNumber = plate;
        report.VehicleMake = make;
        report.TypeIfOther = "Blocking a bay";
        report.VehicleTowed = true;
        await app.Tap(report.SubmitCommand);
        return report;
    }

    /// <summary>
    /// Opens the search from the site menu and submits the plate exactly as given; an empty plate
    /// is passed to list every violation.
    /// </summary>
    private static async Task<ParkingViolationSearchViewModel> Search(AppDriver app, string plate)
    {
        await app.Tap((await app.ViewModel<ViewModels.SiteMenuViewModel>()).ParkingViolationSearchCommand);
        var search = await app.ViewModel<ParkingViolationSearchViewModel>();
        search.LicensePlateNumber = plate;
        await app.Tap(search.SubmitCommand);
        return search;
    }

    [Fact]
    public async Task TwoViolationsAreReportedAndASearchByPlateShowsOnlyOneWithItsDetails()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        await Report(app, "ABC123", "Ford");
        await app.Page<SiteMenuView>();
        await Report(app, "XYZ789", "Audi");
        await app.Page<SiteMenuView>();
        // Both reports must be on the server, in the order they were submitted, before the search
        // runs.
        Assert.Equal(new[] { "ABC123", "XYZ789" }, app.Records("parkingViolations").Select(v => (string)v["licensePlateNumber"]));

        // The plate is searched in lower case but was stored in upper case, so the single match
        // shows the search ignores case.
        await Search(app, "xyz789");
        var results = await app.ViewModel<ParkingViolationSearchResultViewModel>();
        var found = Assert.Single(results.ParkingViolations);
        await app.Tap(results.SelectParkingViolationCommand, found);
        var details = (await app.ViewModel<ParkingViolationDetailsViewModel>()).ParkingViolationRecord;
        // The second violation type reads back as "Other", which is why TypeIfOther is kept.
        Assert.Equal(("XYZ789", "Audi", "Other", "Blocking a bay", true),
            (details.LicensePlateNumber, details.VehicleMake, details.ViolationType, details.TypeIfOther, details.VehicleTowed));
    }

    [Fact]
    public async Task ASearchWithoutMatchSaysSoAndStaysOnTheSearch()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        await Search(app, "NONE1");
        await app.AlertContaining("No parking violation found");
        await app.Page<ParkingViolationSearchView>();
    }

    [Fact]
    public async Task MoreResultsLoadAPageAtATimeUntilAllAreListed()
    {
        await using var app = await AppDriver.Start();
        // Twelve violations are put straight into the store, with createdAt one minute apart, so
        // P11 is the newest and P0 the oldest.
        for (var i = 0; i < 12; i++)
            app.Store.Insert("parkingViolations", new() { ["clientSiteId"] = 1, ["parkingViolationTypeId"] = 1, ["licensePlateNumber"] = $"P{i}", ["createdAt"] = DateTime.UtcNow.AddMinutes(i) }, "reportId");
        await SiteTests.OpenSite(app);
        await Search(app, "");
        var results = await app.ViewModel<ParkingViolationSearchResultViewModel>();
        // The first page holds ten of the twelve results, from P11 down to P2.
        Assert.Equal(10, results.ParkingViolations.Count);

        // The first tap adds the last two. The second tap must add nothing, because the full list
        // is compared and must hold P11 to P0 with no repeats.
        await app.Tap(results.LoadMoreRecordsCommand);
        await app.Tap(results.LoadMoreRecordsCommand);
        Assert.Equal(Enumerable.Range(0, 12).Reverse().Select(i => $"P{i}"), results.ParkingViolations.Select(v => v.LicensePlateNumber));
    }

    [Fact]
    public async Task AReportWithoutPlateIsRefused()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        await Report(app, "", "Ford");
        // An empty plate is refused by validation on an entry. Nothing reaches the server, and the
        // report page stays current.
        Assert.Contains("LP Number is required", app.Entries().SelectMany(e => e.Errors.Values));
        Assert.Empty(app.Records("parkingViolations"));
        await app.Page<ParkingViolationReportView>();
    }

    [Fact]
    public async Task AReportMadeOfflineIsCachedAndSentOnceOnline()
    {
        await using var app = await AppDriver.Start();
        await SiteTests.OpenSite(app);
        // Connectivity goes off after the site is open, so only the submit takes the offline path.
        app.Phone.Connectivity.Online = false;
        await Report(app, "OFF123", "Ford");
        await app.AlertContaining("You are offline");
        var realm = Helpers.RealmService.GetRealm();
        // The offline path keeps the request DTO in Realm, and its plate shows which report was
        // cached.
        Assert.Equal("OFF123", realm.All<CreateParkingViolationReportRequestDto>().Single().LicensePlateNumber);
        Assert.Empty(app.Records("parkingViolations"));

        app.Phone.Connectivity.Online = true;
        // No further tap is made: going online alone must send the cached request and empty the
        // Realm cache.
        await AppDriver.Until(() => !Helpers.RealmService.GetRealm().All<CreateParkingViolationReportRequestDto>().Any(), "the cached report to be sent");
        var saved = Assert.Single(app.Records("parkingViolations"));
        // Type id 2 is the second type that Report picked; the towed flag must also survive the
        // cache.
        Assert.Equal(("OFF123", 2, true), ((string)saved["licensePlateNumber"], (int)saved["parkingViolationTypeId"], (bool)saved["vehicleTowed"]));
    }
}
