using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Shifts: those held by the listed officers, and the open (unassigned) shifts of a role.
/// </summary>
public static class ShiftEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/Shift/GetSchedules", async (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var ids = (await Body.ReadAsync(request))["officersIdArray"]?.AsArray().Select(n => (int)n!).ToList() ?? new List<int>();
            return Reply.Ok(Shifts(store, s => ids.Contains((int?)s["assignedOfficerId"] ?? 0)));
        });

        app.MapPost("/Shift/GetShiftsByRole", async (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var roleId = (int?)(await Body.ReadAsync(request))["roleId"];
            return Reply.Ok(Shifts(store, s => (int?)s["roleId"] == roleId && s["assignedOfficerId"] == null));
        });
    }

    private static JsonArray Shifts(Store store, Func<JsonObject, bool> which) =>
        new(store["shifts"].Where(which).OrderBy(s => (string)s["shiftStart"]).Select(s => s.DeepClone()).ToArray());
}
