using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The officer's clock entries at a site: clock in opens a Shift, Break or Lunch entry, clock out
/// closes it. Every answer lists the entries, newest first, with the minutes between in and out.
/// </summary>
public static class ClockInOutEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/ClockInOut/GetClockEntries", (HttpRequest request, int clientSiteId) =>
        {
            var user = store.UserOf(request);
            return user == null ? Reply.Unauthorized() : Reply.Ok(Entries(store, user, clientSiteId));
        });

        app.MapPost("/ClockInOut/ClockIn", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var body = await Body.ReadAsync(request);
            var siteId = (int?)body["clientSiteId"] ?? 0;
            var type = (string)body["entryType"];
            var open = Mine(store, user, siteId).Where(e => e["outDate"] == null).Select(e => (string)e["entryType"]).ToList();
            // A shift starts when nothing is open; a break or lunch only within an open shift.
            if (type == "Shift" ? open.Count > 0 : open is not ["Shift"])
                return Reply.Fail(type == "Shift" ? "You are already clocked in" : $"A {type?.ToLowerInvariant()} cannot start now");

            store.Insert("clockEntries", new JsonObject
            {
                ["userId"] = (int)user["userId"]!, ["clientSiteId"] = siteId, ["entryType"] = type,
                ["inDate"] = DateTime.Now.ToString("s"), ["outDate"] = null, ["inComment"] = (string)body["comment"], ["outComment"] = null
            }, "clockEntryId");
            return Reply.Ok(Entries(store, user, siteId));
        });

        app.MapPost("/ClockInOut/ClockOut", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var body = await Body.ReadAsync(request);
            var siteId = (int?)body["clientSiteId"] ?? 0;
            var entry = Mine(store, user, siteId).LastOrDefault(e => e["outDate"] == null && (string)e["entryType"] == (string)body["entryType"]);
            if (entry == null)
                return Reply.Fail("You are not clocked in");

            entry["outDate"] = DateTime.Now.ToString("s");
            entry["outComment"] = (string)body["comment"];
            return Reply.Ok(Entries(store, user, siteId));
        });
    }

    private static List<JsonObject> Mine(Store store, JsonObject user, int clientSiteId) =>
        store["clockEntries"].Where(e => (int)e["userId"]! == (int)user["userId"]! && (int)e["clientSiteId"]! == clientSiteId).ToList();

    private static JsonArray Entries(Store store, JsonObject user, int clientSiteId) =>
        new(Mine(store, user, clientSiteId).OrderByDescending(e => (int)e["clockEntryId"]!).Select(e =>
        {
            var entry = e.DeepClone().AsObject();
            entry["minutesBetween"] = e["outDate"] == null ? null
                : (int)(DateTime.Parse((string)e["outDate"]!) - DateTime.Parse((string)e["inDate"]!)).TotalMinutes;
            return (JsonNode)entry;
        }).ToArray());
}
