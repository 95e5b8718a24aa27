/*
 * Drives the running app through AppDriver to test the clock page and the schedule. Taps go
 * through view-model commands, and results are read back from the view models, the page's controls
 * and the stub server's records. Some tests edit app.Store under its Sync lock to set up server
 * state the app has not seen yet, such as a backdated shift or a shift started after the page
 * loaded. OpenClock is the shared way in, and it returns only once the entries have loaded, so
 * assertions never see a half-loaded page.
 */
using System.Text.Json.Nodes;
using CommunityToolkit.Maui.Views;
using OfficerReports.Models.Scheduler;
using OfficerReports.ViewModels.ClockInOut;
using OfficerReports.ViewModels.Scheduler;
using OfficerReports.Views.Base;
using OfficerReports.Views.ClockInOut;
using OfficerReports.Views.Scheduler;
using SfScheduler = Syncfusion.Maui.Scheduler.SfScheduler;

namespace OfficerReports.Tests;

public class ClockAndScheduleTests
{
    /// <summary>
    /// Opens the clock page from a site menu and waits until ClockEntries is set, because the
    /// entries arrive after the page and view model exist. A test can call it again to get a new
    /// view model loaded from the server's current state.
    /// </summary>
    private static async Task<ClockInOutViewModel> OpenClock(AppDriver app, ViewModels.SiteMenuViewModel siteMenu)
    {
        await app.Tap(siteMenu.ClockInOutCommand);
        await app.Page<ClockInOutView>();
        var clock = await app.ViewModel<ClockInOutViewModel>();
        await AppDriver.Until(() => clock.ClockEntries != null, "the clock entries");
        return clock;
    }

    [Fact]
    public async Task ClockInTakeABreakAndClockOutListsBothEntries()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        var clock = await OpenClock(app, siteMenu);
        // The shift button's grid column follows the layout: it sits in column 0 while break and
        // lunch are hidden, and in column 2 once they appear after clocking in.
        var shiftButton = app.CurrentPage.FindByName<View>("ShiftButton");

        Assert.Equal("Clocked Out", clock.CurrentClockStatus);
        Assert.Equal("Start Shift Arriving", clock.ShiftButtonText);
        Assert.False(clock.IsBreakButtonVisible || clock.IsLunchButtonVisible);
        Assert.Equal(0, Grid.GetColumn(shiftButton));

        // Set before the tap so it is sent with the clock-in. The details popup later shows it as
        // InComment and the clock-out comment as OutComment.
        clock.CurrentClockComment = "Arrived at the gate";
        await app.Tap(clock.ShiftCommand);
        await app.AlertContaining("Clock In Success");
        Assert.Equal("Clocked In", clock.CurrentClockStatus);
        Assert.Equal("End Shift Leaving", clock.ShiftButtonText);
        Assert.True(clock.IsBreakButtonVisible && clock.IsLunchButtonVisible);
        Assert.Equal(2, Grid.GetColumn(shiftButton));

        await app.Tap(clock.BreakCommand);
        Assert.Equal("On Break", clock.CurrentClockStatus);
        Assert.Equal("Return From Break", clock.BreakButtonText);
        Assert.False(clock.IsShiftButtonVisible || clock.IsLunchButtonVisible);
        // The second tap returns from the break at once, so the break entry closes with 0 minutes.
        await app.Tap(clock.BreakCommand);

        lock (app.Store.Sync)
            app.Store["clockEntries"].Single(e => (string)e["entryType"] == "Shift")["inDate"] = DateTime.Now.AddMinutes(-90).ToString("s");
        clock.CurrentClockComment = "All quiet";
        await app.Tap(clock.ShiftCommand);

        Assert.Equal("Clocked Out", clock.CurrentClockStatus);
        Assert.Equal(new[] { "Break", "Shift" }, clock.ClockEntries.Select(e => e.EntryType));
        Assert.All(clock.ClockEntries, e => Assert.NotNull(e.OutDate));
        Assert.Equal(new int?[] { 0, 90 }, clock.ClockEntries.Select(e => e.MinutesBetween));
        Assert.Equal(2, app.Records("clockEntries").Count(e => e["outDate"] != null && (int)e["userId"] == 1));

        // Index 1 is the Shift entry, because entries are listed Break before Shift.
        await app.Tap(clock.ViewDetailsCommand, clock.ClockEntries[1]);
        var popup = Assert.IsType<ClockInOutPopup>(PopupExtensions.OpenPopups.Last());
        Assert.Equal(("Arrived at the gate", "All quiet"), (popup.InComment, popup.OutComment));
        popup.Close();

        // Goes back to the site menu to check that the scheduler also opens from there.
        await app.CurrentPage.Navigation.PopAsync();
        await app.Tap(siteMenu.ViewSchedulerCommand);
        await app.Page<SchedulerView>();
    }

    [Fact]
    public async Task ASecondClockInIsNotOfferedAndTheServerRefusesIt()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        var clock = await OpenClock(app, siteMenu);
        await app.Tap(clock.ShiftCommand);
        await app.CurrentPage.Navigation.PopAsync();

        // A new view model reads the open shift from the server, so the page shows Clocked In.
        var reopened = await OpenClock(app, siteMenu);
        Assert.Equal("Clocked In", reopened.CurrentClockStatus);
        Assert.Equal("End Shift Leaving", reopened.ShiftButtonText);

        // A page left showing "clocked out" while the shift was started elsewhere.
        lock (app.Store.Sync)
            app.Store["clockEntries"].ForEach(e => e["outDate"] = "2026-01-01T10:00:00");
        var stale = await OpenClock(app, siteMenu);
        // The page loaded while every entry was closed, and this open shift is added afterwards.
        // The page therefore still offers clocking in, and the server must refuse it, leaving only
        // the closed entry and this one.
        app.Store.Insert("clockEntries", new JsonObject { ["userId"] = 1, ["clientSiteId"] = 1, ["entryType"] = "Shift", ["inDate"] = "2026-01-02T08:00:00", ["outDate"] = null }, "clockEntryId");
        await app.Tap(stale.ShiftCommand);

        await app.AlertContaining("You are already clocked in");
        Assert.Equal(2, app.Records("clockEntries").Count);
        Assert.Equal("Clocked Out", stale.CurrentClockStatus);
    }

    [Fact]
    public async Task TheScheduleListsTheShiftsAndATapShowsTheirDetails()
    {
        await using var app = await AppDriver.Start();
        var menu = await SignInTests.SignIn(app);
        await app.Tap(menu.ViewSchedulerCommand);
        var page = await app.Page<SchedulerView>();
        var vm = await app.ViewModel<SchedulerViewModel>();
        // The page's content is the scheduler control itself, and its appointments fill in after
        // the schedules load.
        var scheduler = (SfScheduler)page.InternalContent;
        await AppDriver.Until(() => scheduler.Appointments.Count > 0, "the appointments");

        Assert.Equal(new[] { "Day gate", "Evening patrol", "Night gate" }, scheduler.Appointments.Select(a => a.Subject));
        Assert.Equal(new[] { "#5D91CA", "#B2E1FF", "#FF0505" },
            scheduler.Appointments.Select(a => ((SolidColorBrush)a.Background).Color.ToHex()));
        Assert.Equal(new object[] { 1, 2, 3 }, scheduler.Appointments.Select(a => a.Id));

        scheduler.TapAppointment(scheduler.Appointments[0]);
        var alert = await app.AlertContaining("Site: Main Gate");
        Assert.Equal("Day gate", alert.Title);
        // The message joins site, officers and description with blank lines, and each part sits
        // under its own heading.
        Assert.Equal("Site: Main Gate\n\nOfficers:\njdoe\n\nDescription:\nCheck every truck at the gate", alert.Message);

        scheduler.TapAppointment(scheduler.Appointments[2]);
        // The third shift has no officers, so its message carries the NoOfficersScheduled text
        // instead of a list of names.
        alert = await app.AlertContaining("NoOfficersScheduled");
        Assert.Equal("Night gate", alert.Title);
        Assert.Equal(3, vm.Schedules.Count);
    }
}
