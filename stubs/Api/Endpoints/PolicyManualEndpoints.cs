using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The policy manuals, and each site's post orders.
/// </summary>
public static class PolicyManualEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/Home/GetAllPolicyManuals", (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["policyManuals"].Select(m => m.DeepClone()).ToArray()));
        });

        app.MapGet("/Client/GetSitePostOrder", (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["postOrders"]
                .Where(o => (int)o["clientSiteId"]! == clientSiteId)
                .Select(o => o.DeepClone()).ToArray()));
        });
    }
}
