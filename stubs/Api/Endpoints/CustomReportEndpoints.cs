using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Each site's custom reports (seed "customReports": the controls each shows) and their filed data.
/// </summary>
public static class CustomReportEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/CustomReportData/GetCustomReports", (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["customReports"]
                .Where(r => (int)r["clientSiteId"]! == clientSiteId)
                .Select(r => (JsonNode)new JsonObject { ["customReportId"] = (int)r["customReportId"]!, ["displayName"] = (string)r["displayName"] })
                .ToArray()));
        });

        app.MapGet("/CustomReportData/GetCustomReportControls", (HttpRequest request, int customReportId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var report = store["customReports"].FirstOrDefault(r => (int)r["customReportId"]! == customReportId);
            return report == null ? Reply.Fail("The custom report was not found") : Reply.Ok(report.DeepClone());
        });

        ReportEndpoints.MapReport(app, store, "/CustomReportData/InsertCustomReportData", "customReportData");
    }
}
