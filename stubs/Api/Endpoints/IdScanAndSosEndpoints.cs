using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The SOS alerts officers send, and a plain stand-in for the outside ID verification service
/// (POST /api/v3/Verify): it verifies nothing and records each request it is sent, with the
/// authorization it came with, in the collection idScans.
/// </summary>
public static class IdScanAndSosEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        ReportEndpoints.MapReport(app, store, "/SOSAlertAndCheckSite/InsertSOSAlert", "sosAlerts");

        app.MapPost("/api/v3/Verify", async (HttpRequest request) =>
        {
            var scan = await Body.ReadAsync(request);
            scan["authorization"] = request.Headers.Authorization.ToString();
            scan["receivedAt"] = DateTime.UtcNow;
            store.Insert("idScans", scan, "idScanId");
            return Reply.Ok(new JsonObject { ["idScanId"] = (int)scan["idScanId"]! });
        });
    }
}
