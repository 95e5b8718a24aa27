using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The reports the officer files: each is stored with its author and answered with its reportId,
/// which its uploaded files are then recorded against.
/// </summary>
public static class ReportEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        MapReport(app, store, "/Report/InsertDARandObservation", "dailyActivityReports");
        MapReport(app, store, "/SOSAlertAndCheckSite/InsertCheckSite", "siteCheckReports");
        MapReport(app, store, "/Report/InsertInspectionReport", "fieldInspections");
        MapReport(app, store, "/Report/InsertMaintenanceReport", "maintenanceReports");
    }

    /// <summary>
    /// Stores the posted report in the collection; answers with its reportId.
    /// </summary>
    public static void MapReport(WebApplication app, Store store, string route, string collection)
    {
        app.MapPost(route, async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var report = await Body.ReadAsync(request);
            report["userId"] = (int)user["userId"]!;
            report["createdAt"] = DateTime.UtcNow;
            store.Insert(collection, report, "reportId");
            return Reply.Ok(new JsonObject { ["reportId"] = (int)report["reportId"]! });
        });
    }
}
