using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Lone worker safety checks: each site's settings, the checks the server issues to an officer, their
/// check-ins and the late alerts.
/// </summary>
public static class WatchdogEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/Watchdog/GetWatchdogSettings", (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(store["watchdogSettings"].FirstOrDefault(s => (int)s["clientSiteId"]! == clientSiteId)?.DeepClone());
        });

        app.MapGet("/Watchdog/GetWatchdogLogsByUser", (HttpRequest request, int userId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["watchdogLogs"]
                .Where(l => (int)l["userId"]! == userId)
                .OrderByDescending(l => (DateTime)l["alertIssuedTime"]!)
                .Select(l => l.DeepClone()).ToArray()));
        });

        app.MapPost("/Watchdog/UpdateWatchdogLog", (HttpRequest request, int watchdogLogId) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var log = store["watchdogLogs"].FirstOrDefault(l => (int)l["watchdogLogId"]! == watchdogLogId && (int)l["userId"]! == (int)user["userId"]!);
            if (log == null)
                return Reply.Fail("No such safety check");

            lock (store.Sync)
            {
                log["hasCheckedIn"] = true;
                log["responseTime"] = DateTime.UtcNow;
            }
            return Reply.Ok();
        });

        app.MapPost("/Watchdog/LateWatchdogLog", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            RecordLateAlert(store, user, await Body.ReadAsync(request), "http");
            return Reply.Ok();
        });

        // Not called by the app: has the server issue a check, answering the notification's data.
        app.MapPost("/Watchdog/IssueWatchdogLog", (int userId, int clientSiteId, int? allowedResponseTime) =>
            Reply.Ok(Issue(store, userId, clientSiteId, allowedResponseTime)));
    }

    /// <summary>
    /// Issues a check to an officer at a site: the log is created and the data of the notification
    /// that asks the officer to check in is returned (the response time in seconds, the site's unless
    /// given).
    /// </summary>
    public static Dictionary<string, object> Issue(Store store, int userId, int clientSiteId, int? allowedResponseTime = null)
    {
        var user = store["users"].First(u => (int)u["userId"]! == userId);
        var settings = store["watchdogSettings"].FirstOrDefault(s => (int)s["clientSiteId"]! == clientSiteId);
        var log = store.Insert("watchdogLogs", new JsonObject
        {
            ["userId"] = userId,
            ["clientSiteId"] = clientSiteId,
            ["officerFirstName"] = (string)user["firstName"],
            ["officerLastName"] = (string)user["lastName"],
            ["alertIssuedTime"] = DateTime.UtcNow,
            ["hasCheckedIn"] = false
        }, "watchdogLogId");

        return new Dictionary<string, object>
        {
            ["customerId"] = (int)user["customerId"]!,
            ["loneWorkerSafetyCheckLogId"] = (int)log["watchdogLogId"]!,
            ["allowedResponseTime"] = allowedResponseTime ?? (int?)settings?["allowedResponseTime"] ?? 60
        };
    }

    /// <summary>
    /// A late alert for a check the officer did not answer in time, sent over HTTP or the hub.
    /// </summary>
    public static void RecordLateAlert(Store store, JsonObject user, JsonObject alert, string via)
    {
        alert["userId"] = (int)user["userId"]!;
        alert["via"] = via;
        alert["sentAt"] = DateTime.UtcNow;
        store.Insert("watchdogLateAlerts", alert, "watchdogLateAlertId");
    }
}
