/*
 * Submits each report type from the site menu and checks what reaches the server: the report
 * record, the file record in entityFiles and the uploaded blob content. Other tests cover the
 * failure paths: an attachment that cannot be uploaded, an unreachable server, and an offline
 * report that is cached in Realm, survives a restart and is sent later. BlobText and AssertFile
 * link a report to its file through the report id and an entity type number.
 */
using Microsoft.Maui.Devices.Sensors;
using OfficerReports.Models;
using OfficerReports.Models.SiteCheckReport;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.DailyActivityReport;
using OfficerReports.ViewModels.FieldInspection;
using OfficerReports.ViewModels.MaintenanceReport;
using OfficerReports.ViewModels.SiteCheckReport;
using OfficerReports.Views;

namespace OfficerReports.Tests;

public class ReportTests
{
    /// <summary>
    /// Finds the one blob whose name starts with the entity type and id (for example "12/5/" for
    /// site check report 5) and decodes its Base64 content as UTF-8 text.
    /// </summary>
    private static string BlobText(AppDriver app, int entityType, int entityId) =>
        System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)app.Records("blobs").Single(b => ((string)b["name"]).StartsWith($"{entityType}/{entityId}/"))["content"]));

    /// <summary>
    /// The file recorded on the server for the report, with the content uploaded.
    /// </summary>
    private static void AssertFile(AppDriver app, System.Text.Json.Nodes.JsonObject report, int entityType, string name, string text)
    {
        // Exactly one file record must match both the report id and the entity type, so a file
        // from another report cannot satisfy the check.
        var file = Assert.Single(app.Records("entityFiles"), f => (int)f["entityId"] == (int)report["reportId"] && (int)f["entityTypeId"] == entityType);
        Assert.Equal(name, (string)file["entityFileName"]);
        Assert.Equal(text, BlobText(app, entityType, (int)report["reportId"]));
    }

    [Fact]
    public async Task ADailyActivityReportReachesTheServerWithItsFile()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.DailyActivityReportCommand);
        var report = await app.ViewModel<DailyActivityReportViewModel>();
        // Both observation types must have loaded before index 1 is picked; it is saved as id 2.
        await AppDriver.Until(() => report.ObservationTypes?.Count == 2, "the observation types");

        // The officer and site fields are filled from the signed-in user and the opened site.
        Assert.Equal("John Doe", report.Officer);
        Assert.Equal("Main Gate", report.Site);
        report.SelectedObservationType = report.ObservationTypes[1];
        report.Observation = "Side gate found open at 02:10";
        await app.AttachFile("gate.txt", "photo of the gate");
        await app.Tap(report.SubmitCommand);

        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("dailyActivityReports"));
        Assert.Equal(2, (int)saved["observationTypeId"]);
        Assert.Equal("Side gate found open at 02:10", (string)saved["observation"]);
        AssertFile(app, saved, 2, "gate.txt", "photo of the gate");
        // The confirmation prompt must have been shown, and then the success alert is waited for.
        Assert.Contains(app.Phone.Alerts, a => a.Message == "Dar Submit Confirm");
        await app.AlertContaining("Daily Activity Report Submit Success");
    }

    [Fact]
    public async Task ASiteCheckWithoutDetailsIsRefusedAndWithThemIsSent()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.SiteCheckReportCommand);
        var report = await app.ViewModel<SiteCheckReportViewModel>();

        // Submitting with no details is refused by validation on the only entry, and no report is
        // created.
        await app.Tap(report.SubmitCommand);
        Assert.Equal("Details is required", app.Entries().Single().Errors.Values.Single());
        Assert.Empty(app.Records("siteCheckReports"));

        report.Details = "All doors locked";
        await app.AttachFile("doors.txt", "photo of the doors");
        await app.Tap(report.SubmitCommand);
        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("siteCheckReports"));
        Assert.Equal("All doors locked", (string)saved["details"]);
        Assert.Equal(1, (int)saved["clientSiteId"]);
        // The attachment flag is saved along with the report, and its file is stored under entity
        // type 12.
        Assert.True((bool)saved["isAttachmentAdded"]);
        AssertFile(app, saved, 12, "doors.txt", "photo of the doors");
    }

    [Fact]
    public async Task AFieldInspectionNeedsAPositionAndEveryAnswer()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.FieldInspectionCommand);
        var inspection = await app.ViewModel<FieldInspectionViewModel>();
        // The two officers must have loaded before index 1 is chosen; it is saved as Anna Smith.
        await AppDriver.Until(() => inspection.Officers?.Count == 2, "the officers");

        inspection.SelectedOfficer = inspection.Officers[1];
        inspection.ProperUniform = inspection.ProperlyGroomed = inspection.KnowsPostOrders = Views.RadioSelector.True;
        inspection.IsDarCompletedProperly = Views.RadioSelector.False;
        inspection.IsCompanyVehicleGoodCondition = Views.RadioSelector.NA;
        // DidMeetWithClient is still unset, so the submit asks for an option.
        await app.Tap(inspection.SubmitCommand);
        await app.AlertContaining("Please select an option");

        inspection.DidMeetWithClient = Views.RadioSelector.True;
        // With every answer set, the submit still fails because the phone gives no location.
        await app.Tap(inspection.SubmitCommand);
        await app.AlertContaining("Unable to fetch your location");
        Assert.Empty(app.Records("fieldInspections"));

        // Once the phone has a location, the submit goes through, and the saved latitude matches
        // it.
        app.Phone.Geolocation.Location = new Location(51.5, -0.12);
        await app.AttachFile("van.txt", "photo of the van", 1);
        await app.Tap(inspection.SubmitCommand);
        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("fieldInspections"));
        Assert.Equal("Anna Smith", (string)saved["inspectedOfficerName"]);
        Assert.False((bool)saved["isDarCompletedProperly"]);
        // False is saved as false, and NA is saved as null.
        Assert.Null(saved["isCompanyVehicleGoodCondition"]);
        Assert.Equal(51.5m, (decimal)saved["createdLatitude"]);
        AssertFile(app, saved, 3, "van.txt", "photo of the van");
        // The file record's section is checked for the file attached with the extra argument
        // above.
        Assert.Equal("Photos Of Vehicle", (string)app.Records("entityFiles").Single()["section"]);
    }

    [Fact]
    public async Task AMaintenanceReportCarriesTheChosenType()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.MaintenanceReportCommand);
        var report = await app.ViewModel<MaintenanceReportViewModel>();
        await AppDriver.Until(() => report.MaintenanceTypes?.Count == 2, "the maintenance types");

        report.SelectedMaintenanceType = report.MaintenanceTypes[0];
        report.Details = "Lamp post 4 is out";
        await app.AttachFile("lamp.txt", "photo of the lamp");
        await app.Tap(report.SubmitCommand);

        await app.Page<SiteMenuView>();
        var saved = Assert.Single(app.Records("maintenanceReports"));
        Assert.Equal(1, (int)saved["maintenanceTypeId"]);
        Assert.Equal("Lamp post 4 is out", (string)saved["details"]);
        AssertFile(app, saved, 6, "lamp.txt", "photo of the lamp");
    }

    [Fact]
    public async Task AReportWhoseFileCannotBeUploadedIsSentAndItsFileKeptForLater()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.SiteCheckReportCommand);
        var report = await app.ViewModel<SiteCheckReportViewModel>();

        report.Details = "Fence checked";
        await app.AttachFile("fence.txt", "photo of the fence");
        // The picked file is deleted before submit, so its upload fails while the report itself
        // can still be sent.
        File.Delete(report.Files.Single().FullPath);
        await app.Tap(report.SubmitCommand);

        await app.AlertContaining("its files could not be uploaded");
        // A short pause lets any later alert or navigation happen before the test checks that no
        // Success alert appeared.
        await Task.Delay(200);
        var saved = Assert.Single(app.Records("siteCheckReports"));
        // The file that was not uploaded stays in Realm, tied to the new report's id, and the app
        // returns to the site menu.
        Assert.Equal((int)saved["reportId"], Helpers.RealmService.GetRealm().All<FileInfoDto>().Single().EntityId);
        Assert.IsType<SiteMenuView>(app.CurrentPage);
        Assert.DoesNotContain(app.Phone.Alerts, a => a.Title == "Success");
    }

    [Fact]
    public async Task AReportTheServerCannotBeReachedForIsKeptOnItsPage()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.SiteCheckReportCommand);
        var report = await app.ViewModel<SiteCheckReportViewModel>();
        // The server is stopped after the page has opened, so the failure comes from the submit
        // and not from loading the page.
        await app.StopServer();

        report.Details = "Back door open";
        await app.Tap(report.SubmitCommand);

        await app.AlertContaining("Something went wrong");
        // The typed details and the same view model remain, so the officer loses nothing.
        Assert.Equal("Back door open", report.Details);
        Assert.Same(report, app.CurrentPage.BindingContext);
    }

    [Fact]
    public async Task AReportMadeOfflineIsKeptThroughARestartAndSentOnceOnline()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await app.Tap(siteMenu.SiteCheckReportCommand);
        var report = await app.ViewModel<SiteCheckReportViewModel>();
        app.Phone.Connectivity.Online = false;

        report.Details = "Written offline";
        await app.AttachFile("offline.txt", "offline photo");
        await app.Tap(report.SubmitCommand);

        // Both the report request and its file info are cached in Realm, and nothing reaches the
        // server.
        await app.AlertContaining("You are offline");
        var realm = Helpers.RealmService.GetRealm();
        Assert.Equal("Written offline", realm.All<CreateSiteCheckReportDto>().Single().Details);
        Assert.Equal("offline.txt", realm.All<FileInfoDto>().Single().FileName);
        Assert.Empty(app.Records("siteCheckReports"));

        // No tap follows the restart: the restarted app alone must send the cached report and then
        // upload its file.
        app.Restart();

        // Waiting for the file record waits for the last step, after which the report record must
        // already exist.
        await AppDriver.Until(() => app.Records("entityFiles").Count == 1, "the cached report's file to be uploaded");
        var saved = Assert.Single(app.Records("siteCheckReports"));
        Assert.Equal("Written offline", (string)saved["details"]);
        Assert.True((bool)saved["isAttachmentAdded"]);
        Assert.Equal((int)saved["reportId"], (int)app.Records("entityFiles").Single()["entityId"]);
        // Realm is fetched again after the restart instead of reusing the earlier instance.
        realm = Helpers.RealmService.GetRealm();
        await AppDriver.Until(() => !realm.All<FileInfoDto>().Any(), "the uploaded file to leave Realm");
        // The file info leaves Realm after its upload, and the cached report is gone too.
        Assert.Empty(realm.All<CreateSiteCheckReportDto>());
    }
}
