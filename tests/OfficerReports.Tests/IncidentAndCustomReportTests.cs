/*
 * Tests the incident report, incident checklist, temperature log and custom report forms against
 * the stub server. The helpers open each form from a site menu, wait for its lookup lists or
 * controls to load, and fill the required fields with valid values, so each test changes only what
 * it exercises. A good submit returns to the site menu and leaves one record on the server. A
 * refused one leaves an error on a control, read through Error, and no record.
 */
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.CustomReport;
using OfficerReports.ViewModels.Incident;
using OfficerReports.ViewModels.TemperatureLog;
using OfficerReports.Views;
using OfficerReports.Views.Incident;

namespace OfficerReports.Tests;

public class IncidentAndCustomReportTests
{
    /// <summary>
    /// Waits for all three incident types to load before picking the second one, which the server
    /// stores as incidentTypeId 2.
    /// </summary>
    private static async Task<IncidentReportViewModel> IncidentReport(AppDriver app, SiteMenuViewModel siteMenu)
    {
        await app.Tap(siteMenu.IncidentReportCommand);
        var report = await app.ViewModel<IncidentReportViewModel>();
        await AppDriver.Until(() => report.IncidentTypes?.Count == 3, "the incident types");
        report.SelectedIncidentType = report.IncidentTypes[1];
        // The date text is read day first, and the saved incidentDateTime combines it with
        // IncidentTime.
        report.IncidentDate = "01/03/2026";
        report.IncidentLocation = "Loading dock";
        report.IncidentSummary = "Pallet of tools taken from the dock";
        return report;
    }

    /// <summary>
    /// Picks the second of two equipment types, stored as equipmentTypeId 2. Temperature is set as
    /// text and becomes a number on submit, so "-18.5" is saved as -18.5.
    /// </summary>
    private static async Task<TemperatureLogViewModel> TemperatureLog(AppDriver app, SiteMenuViewModel siteMenu)
    {
        await app.Tap(siteMenu.TemperatureLogCommand);
        var log = await app.ViewModel<TemperatureLogViewModel>();
        await AppDriver.Until(() => log.EquipmentTypes?.Count == 2, "the equipment types");
        log.SelectedEquipmentType = log.EquipmentTypes[1];
        log.EquipmentId = "GEN-2";
        log.Temperature = "-18.5";
        return log;
    }

    /// <summary>
    /// Opens the first custom report and returns once its three entry controls exist, so tests can
    /// type into them directly.
    /// </summary>
    private static async Task<(CustomReportViewModel, List<Controls.Entry>)> CustomReport(AppDriver app, SiteMenuViewModel siteMenu)
    {
        await AppDriver.Until(() => siteMenu.CustomReports.Count > 0, "the custom reports");
        await app.Tap(siteMenu.CustomReportCommand, siteMenu.CustomReports[0]);
        var report = await app.ViewModel<CustomReportViewModel>();
        await AppDriver.Until(() => app.Entries().Count == 3, "the report's controls");
        return (report, app.Entries());
    }

    /// <summary>
    /// Collects every control's error messages and requires exactly one. Single throws on none or
    /// on more than one, so the test also proves that no other field complained.
    /// </summary>
    private static string Error(AppDriver app) => app.Entries().SelectMany(e => e.Errors.Values).Single();

    [Fact]
    public async Task AnIncidentReportReachesTheServerWithWhatWasEntered()
    {
        await using var app = await AppDriver.Start();
        var report = await IncidentReport(app, await SiteTests.OpenSite(app));
        report.IncidentTime = new TimeSpan(22, 15, 0);
        report.WitnessNames = "Sam Lee";
        report.PoliceCalled = true;
        report.PoliceNameBadge = "Officer Kay, 4411";
        await app.Tap(report.SubmitCommand);

        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("incidentReports"));
        Assert.Equal(2, (int)saved["incidentTypeId"]);
        // StartsWith allows for anything the app appends after the seconds.
        Assert.StartsWith("2026-03-01T22:15:00", (string)saved["incidentDateTime"]);
        Assert.Equal("Loading dock", (string)saved["incidentLocation"]);
        Assert.Equal("Pallet of tools taken from the dock", (string)saved["incidentSummary"]);
        Assert.Equal("Sam Lee", (string)saved["witnessNames"]);
        Assert.True((bool)saved["policeCalled"]);
        Assert.Equal("Officer Kay, 4411", (string)saved["policeNameBadge"]);
        Assert.Equal(1, (int)saved["clientSiteId"]);
        // The success alert is awaited last, because the page change above already shows the
        // submit finished.
        await app.AlertContaining("Incident Report Submit Succesfully");
    }

    [Fact]
    public async Task TheChecklistShowsTheSeededTypesWithNumberedSteps()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.IncidentChecklistCommand);
        await app.Page<IncidentChecklistView>();
        var checklist = await app.ViewModel<IncidentChecklistViewModel>();
        await AppDriver.Until(() => checklist.IncidentsChecklist != null, "the checklist");

        Assert.Equal("Main Gate", checklist.Site);
        // Steps are grouped by incident type, and Index counts from 1 within each group.
        Assert.Equal(new[] { "Fire", "Theft" }, checklist.IncidentsChecklist.Select(g => g.IncidentType));
        Assert.Equal(new[] { 1, 2, 3 }, checklist.IncidentsChecklist[0].Select(s => s.Index));
        // Index 1 of the group is its second step.
        Assert.Equal("Call the fire department", checklist.IncidentsChecklist[0][1].Description);
        Assert.Equal(new[] { "Call the police", "Keep the scene as it is" }, checklist.IncidentsChecklist[1].Select(s => s.Description));
    }

    [Fact]
    public async Task ATemperatureLogReachesTheServerWithItsReadings()
    {
        await using var app = await AppDriver.Start();
        var log = await TemperatureLog(app, await SiteTests.OpenSite(app));
        log.Humidity = "40";
        await app.Tap(log.SubmitCommand);

        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("temperatureLogs"));
        Assert.Equal(2, (int)saved["equipmentTypeId"]);
        Assert.Equal("GEN-2", (string)saved["equipmentId"]);
        Assert.Equal(-18.5, (double)saved["temperature"]);
        Assert.Equal(40, (double)saved["humidity"]);
        // No fuel level was entered, so the field is sent as null.
        Assert.Null(saved["fuelLevel"]);
        await app.AlertContaining("Temperature Log Submit Success");
    }

    [Fact]
    public async Task ASeededCustomReportShowsItsControlsAndItsAnswersReachTheServer()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await AppDriver.Until(() => siteMenu.CustomReports.Count > 0, "the custom reports");
        // The site menu's option item for custom reports becomes visible once the reports load,
        // and it shares the view model's collection instance.
        var option = ((SiteMenuView)app.CurrentPage).FindByName<CollectionView>("MenuList").ItemsSource.Cast<SiteMenuOption>().Single(o => o.Name == "CustomReports");
        Assert.True(option.IsVisible);
        Assert.Same(siteMenu.CustomReports, option.CustomReports);
        var (report, entries) = await CustomReport(app, siteMenu);

        Assert.Equal(new[] { "Fire extinguisher check" }, siteMenu.CustomReports.Select(r => r.DisplayName));
        Assert.Equal("Fire extinguisher check", report.HeaderTitle);
        Assert.Equal(new[] { "Extinguisher location", "Pressure (psi)", "Condition" }, entries.Select(e => e.Title));
        // There is one control per report field, typed by that field. The file upload is a
        // separate control and is not among the entries.
        Assert.Equal(new[] { Controls.EntryType.Text, Controls.EntryType.Numeric, Controls.EntryType.ListPicker }, entries.Select(e => e.EntryType));
        Assert.Single(app.Find<Controls.FileUpload>());

        entries[0].Text = "Kitchen";
        entries[1].Text = "160";
        entries[2].SelectedItem = "Needs service";
        await app.Tap(report.SubmitCommand);

        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("customReportData"));
        Assert.Equal(1, (int)saved["customReportId"]);
        Assert.Equal(1, (int)saved["clientSiteId"]);
        // Answers are sent in control order as strings, including the numeric one.
        Assert.Equal(new[] { "Kitchen", "160", "Needs service" }, saved["answers"]!.AsArray().Select(a => (string)a!["value"]));
        await app.AlertContaining("Custom Report Submitted Successfully");
    }

    [Fact]
    public async Task AnEmptyRequiredFieldIsRefusedInEachForm()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);

        var incident = await IncidentReport(app, siteMenu);
        // A value of only whitespace counts as empty for a required field.
        incident.IncidentLocation = " ";
        await app.Tap(incident.SubmitCommand);
        Assert.Equal("Incident Location is required", Error(app));
        // Going back to the site menu lets the next form open from it.
        await app.CurrentPage.Navigation.PopAsync();

        var log = await TemperatureLog(app, siteMenu);
        log.EquipmentId = "";
        await app.Tap(log.SubmitCommand);
        Assert.Equal("EquipmentId is required", Error(app));
        await app.CurrentPage.Navigation.PopAsync();

        var (report, entries) = await CustomReport(app, siteMenu);
        // Only the pressure is filled, so the required error for the first field is the single one
        // reported.
        entries[1].Text = "160";
        await app.Tap(report.SubmitCommand);
        Assert.Equal("Extinguisher location is required", Error(app));

        // None of the three refused submits may reach the server.
        Assert.Empty(app.Records("incidentReports"));
        Assert.Empty(app.Records("temperatureLogs"));
        Assert.Empty(app.Records("customReportData"));
    }

    [Fact]
    public async Task ANonNumericTemperatureIsRefused()
    {
        await using var app = await AppDriver.Start();
        var log = await TemperatureLog(app, await SiteTests.OpenSite(app));
        log.Temperature = "warm";
        await app.Tap(log.SubmitCommand);

        // A value that does not parse as a number is refused before anything is sent.
        Assert.Equal("Temperature must be a number", Error(app));
        Assert.Empty(app.Records("temperatureLogs"));
    }
}
