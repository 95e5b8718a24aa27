using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// A site's tour stops and the scans officers make of them.
/// </summary>
public static class TourTrackerEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/TourTracker/ListSiteTourStop", (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["tourStops"]
                .Where(s => (int)s["clientSiteId"]! == clientSiteId && !(bool)s["isDeleted"]!)
                .Select(s => s.DeepClone()).ToArray()));
        });

        app.MapPost("/TourTracker/InsertTourStopScan", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var scan = await Body.ReadAsync(request);
            var stop = store["tourStops"].FirstOrDefault(s =>
                (int)s["siteTourStopId"]! == (int?)scan["tourStopId"] && (int)s["clientSiteId"]! == (int?)scan["clientSiteId"]);
            if (stop == null)
                return Reply.Fail("This tour stop is not one of the site's");

            scan["userId"] = (int)user["userId"]!;
            scan["tourStopName"] = (string)stop["tourStopName"];
            stop["lastTourStopScan"] = scan["scanDate"]?.DeepClone();
            return Reply.Ok(store.Insert("tourStopScans", scan, "tourStopScanId").DeepClone(), "Scan saved");
        });

        app.MapGet("/TourTracker/GetTourStopScans", (HttpRequest request, int clientSiteId) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["tourStopScans"]
                .Where(s => (int)s["clientSiteId"]! == clientSiteId && (int)s["userId"]! == (int)user["userId"]!)
                .OrderByDescending(s => (int)s["tourStopScanId"]!)
                .Select(s => s.DeepClone()).ToArray()));
        });
    }
}
