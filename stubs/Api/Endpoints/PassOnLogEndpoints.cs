using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Pass-on logs: written like a report (passOnLogs, files in entityFiles under the log's reportId),
/// listed per site newest first, and marked read per officer (passOnLogReads).
/// </summary>
public static class PassOnLogEndpoints
{
    // The pass-on log write's report type, the entityTypeId its files are recorded under.
    private const int PassOnLogEntityType = 8;

    public static void Map(WebApplication app, Store store)
    {
        ReportEndpoints.MapReport(app, store, "/PassOnLog/InsertPassOnLog", "passOnLogs");

        app.MapGet("/PassOnLog/GetPassOnLogs", (HttpRequest request, int clientSiteId, int pageNo, int pageSize) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["passOnLogs"]
                .Where(l => (int)l["clientSiteId"]! == clientSiteId)
                .OrderByDescending(l => (DateTime)l["createdAt"]!)
                .Skip((pageNo - 1) * pageSize).Take(pageSize)
                .Select(l => (JsonNode)Record(store, l, user)).ToArray()));
        });

        app.MapGet("/PassOnLog/GetPassOnLogDetail", (HttpRequest request, int passOnLogId) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var log = store["passOnLogs"].FirstOrDefault(l => (int)l["reportId"]! == passOnLogId);
            if (log == null)
                return Reply.Fail("No such pass-on log");

            var files = store["entityFiles"]
                .Where(f => (int)f["entityId"]! == passOnLogId && (int)f["entityTypeId"]! == PassOnLogEntityType).ToList();
            bool IsPhoto(JsonObject f) => Path.GetExtension((string)f["entityFileName"] ?? "").ToLowerInvariant() is ".jpg" or ".jpeg" or ".png" or ".gif";
            var record = Record(store, log, user);
            record["entity"] = new JsonObject
            {
                ["arrayEntityPhoto"] = new JsonArray(files.Where(IsPhoto).Select(f => f.DeepClone()).ToArray()),
                ["arrayEntityMedia"] = new JsonArray(files.Where(f => !IsPhoto(f)).Select(f => f.DeepClone()).ToArray()),
                ["arrayEntityAttachment"] = new JsonArray(),
                ["arrayEntityComments"] = new JsonArray()
            };
            return Reply.Ok(record);
        });

        app.MapPost("/PassOnLog/ChangeReadStatus", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var passOnLogId = (int?)(await Body.ReadAsync(request))["passOnLogId"] ?? 0;
            if (!store["passOnLogs"].Any(l => (int)l["reportId"]! == passOnLogId))
                return Reply.Fail("No such pass-on log");

            if (!IsRead(store, passOnLogId, user))
                store.Insert("passOnLogReads", new JsonObject { ["passOnLogId"] = passOnLogId, ["userId"] = (int)user["userId"]! }, "passOnLogReadId");
            return Reply.Ok();
        });
    }

    private static bool IsRead(Store store, int passOnLogId, JsonObject user) =>
        store["passOnLogReads"].Any(r => (int)r["passOnLogId"]! == passOnLogId && (int)r["userId"]! == (int)user["userId"]!);

    /// <summary>
    /// The log as the app reads it, with its author's name and whether this officer has read it.
    /// </summary>
    private static JsonObject Record(Store store, JsonObject log, JsonObject user)
    {
        var author = store["users"].First(u => (int)u["userId"]! == (int)log["userId"]!);
        var isRead = IsRead(store, (int)log["reportId"]!, user);
        return new JsonObject
        {
            ["passOnLogId"] = (int)log["reportId"]!,
            ["createdDate"] = log["createdAt"]!.DeepClone(),
            ["postShift"] = (string)log["postShift"],
            ["note"] = (string)log["note"],
            ["enteredBy"] = $"{author["firstName"]} {author["lastName"]}",
            ["isRead"] = isRead,
            ["readStatus"] = isRead ? "Read" : "Unread"
        };
    }
}
