using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The officer's sites, each site's menu configuration and its master data.
/// </summary>
public static class SiteEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/Client/GetClientSitesByUser", (HttpRequest request, int userId) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var siteIds = store["userSites"].Where(s => (int)s["userId"]! == userId).Select(s => (int)s["clientSiteId"]!).ToList();
            return Reply.Ok(new JsonArray(store["sites"].Where(s => siteIds.Contains((int)s["clientSiteId"]!)).Select(s => s.DeepClone()).ToArray()));
        });

        app.MapGet("/Client/GetSiteMobileAppConfigurations", (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["siteConfigurations"]
                .Where(c => (int)c["clientSiteId"]! == clientSiteId)
                .OrderBy(c => (int?)c["order"] ?? 0)
                .Select(c => c.DeepClone()).ToArray()));
        });

        app.MapGet("/Home/GetMasterData", (HttpRequest request, int clientSiteId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var masterData = new JsonObject();
            foreach (var list in store["masterData"])
                masterData[(string)list["name"]!] = list["value"]!.DeepClone();
            return Reply.Ok(masterData);
        });
    }
}
