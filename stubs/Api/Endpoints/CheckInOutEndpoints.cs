using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The trucks and visitors checked in at each site: a check-in is kept until it is checked out,
/// which records the time (and the visitor's exit note) and takes it off the site's list.
/// </summary>
public static class CheckInOutEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        ReportEndpoints.MapReport(app, store, "/TruckCheckInOut/InsertTruckCheckIn", "truckCheckIns");
        MapList(app, store, "/TruckCheckInOut/GetTruckCheckOutList", "truckCheckIns");
        MapCheckOut(app, store, "/TruckCheckInOut/TruckCheckOut", "truckCheckIns");

        ReportEndpoints.MapReport(app, store, "/VisitorCheckInOut/InsertVisitorCheckIn", "visitorCheckIns");
        MapList(app, store, "/VisitorCheckInOut/GetVisitorCheckOutList", "visitorCheckIns");
        MapCheckOut(app, store, "/VisitorCheckInOut/VisitorCheckOut", "visitorCheckIns");
    }

    /// <summary>
    /// The site's check-ins not yet checked out, oldest first, each with its inDate.
    /// </summary>
    private static void MapList(WebApplication app, Store store, string route, string collection)
    {
        app.MapGet(route, (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            lock (store.Sync)
            {
                return Reply.Ok(new JsonArray(store[collection]
                    .Where(r => (int?)r["clientSiteId"] == clientSiteId && r["outDate"] == null)
                    .Select(r =>
                    {
                        var record = r.DeepClone().AsObject();
                        record["inDate"] = r["createdAt"]!.DeepClone();
                        return (JsonNode)record;
                    }).ToArray()));
            }
        });
    }

    /// <summary>
    /// Checks out the check-in named by reportId: records when, by whom, and the posted exit note.
    /// </summary>
    private static void MapCheckOut(WebApplication app, Store store, string route, string collection)
    {
        app.MapPost(route, async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var body = await Body.ReadAsync(request);
            lock (store.Sync)
            {
                var record = store[collection].FirstOrDefault(r => (int?)r["reportId"] == (int?)body["reportId"] && r["outDate"] == null);
                if (record == null)
                    return Reply.Fail("No check-in found to check out");

                record["outDate"] = DateTime.UtcNow;
                record["outUserId"] = (int)user["userId"]!;
                if (body["noteExit"] != null)
                    record["noteExit"] = body["noteExit"]!.DeepClone();
                return Reply.Ok();
            }
        });
    }
}
