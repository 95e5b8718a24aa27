/*
 * End-to-end tests of truck and visitor check-in and check-out. Each test starts the app against
 * the stub back end with AppDriver and opens a site through SiteTests.OpenSite. Helpers fill a
 * check-in form's fields and submit it. The tests then read the lists the app loads, the alerts it
 * raises and the records the back end stores, through app.Records. The last test checks in while
 * offline and expects the requests kept in the app's Realm and sent once connectivity returns.
 */
using OfficerReports.Models.TruckCheckInOut;
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.TruckCheckInOut;
using OfficerReports.ViewModels.VisitorCheckInOut;
using OfficerReports.Views;
using OfficerReports.Views.TruckCheckInOut;
using OfficerReports.Views.VisitorCheckInOut;

namespace OfficerReports.Tests;

public class CheckInOutTests
{
    /// <summary>
    /// Fills the three truck fields, submits, and waits for the site menu, which the app returns to
    /// after a submit whether online or offline.
    /// </summary>
    private static async Task CheckInTruck(AppDriver app, SiteMenuViewModel siteMenu, string company, string driver, string tractor)
    {
        await app.Tap(siteMenu.TruckCheckInCommand);
        var form = await app.ViewModel<TruckCheckInViewModel>();
        (form.Company, form.InDriver, form.TractorNumber) = (company, driver, tractor);
        await app.Tap(form.SubmitCommand);
        await app.Page<SiteMenuView>();
    }

    /// <summary>
    /// Unlike CheckInTruck it does not wait for the menu, because a refused form stays on screen;
    /// callers wait themselves when the check-in should succeed.
    /// </summary>
    private static async Task<VisitorCheckInViewModel> CheckInVisitor(AppDriver app, SiteMenuViewModel siteMenu, string name, string company, string destination)
    {
        await app.Tap(siteMenu.VisitorCheckInCommand);
        var form = await app.ViewModel<VisitorCheckInViewModel>();
        (form.VisitorName, form.Company, form.Destination) = (name, company, destination);
        await app.Tap(form.SubmitCommand);
        return form;
    }

    [Fact]
    public async Task TwoTrucksCheckedInAreListedAndTheOneChosenIsCheckedOut()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await CheckInTruck(app, siteMenu, "Acme Freight", "Bob Lane", "TR-11");
        await CheckInTruck(app, siteMenu, "Nordic Haul", "Eva Berg", "TR-22");
        await app.AlertContaining("Truck Check In Report Submitted");

        await app.Tap(siteMenu.TruckCheckOutCommand);
        await app.Page<TruckCheckOutView>();
        var list = await app.ViewModel<TruckCheckOutViewModel>();
        // The list loads after the page appears, so the count is waited for; the records come in
        // check-in order.
        await AppDriver.Until(() => list.TruckCheckOutRecords?.Count == 2, "the two trucks");
        var first = list.TruckCheckOutRecords[0];
        Assert.Equal(("Acme Freight", "Bob Lane", "TR-11"), (first.Company, first.InDriver, first.TractorNumber));
        // InDate has to be filled in, not left at its default.
        Assert.NotEqual(default, first.InDate);

        // Tapping a record checks it out at once, and the list keeps only the other truck.
        await app.Tap(list.SelectTruckCheckOutLogCommand, first);
        await app.AlertContaining("Truck Check Out Success");
        Assert.Equal("Nordic Haul", Assert.Single(list.TruckCheckOutRecords).Company);
        var trucks = app.Records("truckCheckIns");
        // At the back end only the checked-out truck gets an outDate.
        Assert.NotNull(trucks.Single(t => (string)t["company"] == "Acme Freight")["outDate"]);
        Assert.Null(trucks.Single(t => (string)t["company"] == "Nordic Haul")["outDate"]);
    }

    [Fact]
    public async Task TwoVisitorsCheckedInAreListedAndOneIsCheckedOutWithItsExitNote()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await CheckInVisitor(app, siteMenu, "Ann Lee", "Acme Freight", "Room 2");
        // Waits for the menu between the two visitors, since CheckInVisitor does not.
        await app.Page<SiteMenuView>();
        await CheckInVisitor(app, siteMenu, "Tom Fox", "Nordic Haul", "Dock office");
        await app.AlertContaining("Visitor CheckIn Success");

        await app.Tap(siteMenu.VisitorCheckOutLogCommand);
        var page = await app.Page<VisitorCheckOutView>();
        var list = await app.ViewModel<VisitorCheckOutViewModel>();
        await AppDriver.Until(() => list.VisitorCheckOutRecords?.Count == 2, "the two visitors");
        Assert.Equal(new[] { "Ann Lee", "Tom Fox" }, list.VisitorCheckOutRecords.Select(v => v.VisitorName));

        // Opens the detail page of the second visitor, whose destination is shown.
        await app.Tap(page.Model.SelectVisitorCheckOutLogCommand, list.VisitorCheckOutRecords[1]);
        var detail = await app.ViewModel<VisitorCheckOutDetailViewModel>();
        Assert.Equal("Dock office", detail.VisitorCheckOutDetail.Destination);
        detail.NoteExit = "Left by the north gate";
        await app.Tap(detail.VisitorCheckOutCommand);

        await app.Page<VisitorCheckOutView>();
        await app.AlertContaining("Visitor Check Out Success");
        // After the check-out the app returns to the list, which reloads without that visitor.
        await AppDriver.Until(() => list.VisitorCheckOutRecords.Count == 1, "the list without the visitor");
        Assert.Equal("Ann Lee", list.VisitorCheckOutRecords.Single().VisitorName);
        // The exit note and an outDate are stored with the visitor's record at the back end.
        var saved = app.Records("visitorCheckIns").Single(v => (string)v["visitorName"] == "Tom Fox");
        Assert.Equal("Left by the north gate", (string)saved["noteExit"]);
        Assert.NotNull(saved["outDate"]);
    }

    [Fact]
    public async Task AVisitorWithoutADestinationIsRefused()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);

        await CheckInVisitor(app, siteMenu, "Ann Lee", "Acme Freight", "");

        // Exactly one input field shows an error, holding one message; the form stays open and
        // nothing reaches the back end.
        Assert.Equal("Destination is required", app.Entries().Single(e => e.Errors?.Count > 0).Errors.Values.Single());
        Assert.IsType<VisitorCheckInView>(app.CurrentPage);
        Assert.Empty(app.Records("visitorCheckIns"));
    }

    [Fact]
    public async Task CheckInsMadeOfflineAreKeptAndSentOnceOnline()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        // Connectivity is cut after the site is open, so both check-ins are made offline.
        app.Phone.Connectivity.Online = false;

        await CheckInTruck(app, siteMenu, "Acme Freight", "Bob Lane", "TR-11");
        await CheckInVisitor(app, siteMenu, "Ann Lee", "Acme Freight", "Room 2");
        await app.Page<SiteMenuView>();

        // The app warns that it is offline; each request is kept in Realm and the back end has
        // neither.
        await app.AlertContaining("You are offline");
        var realm = Helpers.RealmService.GetRealm();
        Assert.Equal("TR-11", realm.All<CreateTruckCheckInReportRequestDto>().Single().TractorNumber);
        Assert.Equal("Room 2", realm.All<VisitorCheckInRequestDto>().Single().Destination);
        Assert.Empty(app.Records("truckCheckIns"));
        Assert.Empty(app.Records("visitorCheckIns"));

        // Going back online sends both kept requests with no further tap; the truck keeps its
        // driver and the visitor arrives with clientSiteId 1.
        app.Phone.Connectivity.Online = true;
        await AppDriver.Until(() => app.Records("truckCheckIns").Count == 1 && app.Records("visitorCheckIns").Count == 1, "the kept check-ins to be sent");
        Assert.Equal("Bob Lane", (string)app.Records("truckCheckIns").Single()["inDriver"]);
        Assert.Equal(1, (int)app.Records("visitorCheckIns").Single()["clientSiteId"]);
        // Realm's kept copies are removed once the requests are sent, and this is waited for on
        // its own.
        await AppDriver.Until(() => !realm.All<CreateTruckCheckInReportRequestDto>().Any() && !realm.All<VisitorCheckInRequestDto>().Any(), "Realm to be emptied");
    }
}
