using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Incident reports, and the checklist of steps for each incident type.
/// </summary>
public static class IncidentEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        ReportEndpoints.MapReport(app, store, "/Report/InsertIncidentReport", "incidentReports");

        app.MapGet("/Incident/GetIncidentChecklist", (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["incidentChecklists"].Select(c => c.DeepClone()).ToArray()));
        });
    }
}
