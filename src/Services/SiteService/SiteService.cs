/*
 * Reads site data from the API: sites by user id and, per site, its mobile app configurations,
 * master data and tour stops. Each is fetched by GET with the id in the query string. Lists are
 * parsed into ProcessedData, while master data is instead stored in Realm as raw JSON.
 */
using Newtonsoft.Json;
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Models.Site;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.SiteService;

public class SiteService : ApiBaseService, ISiteService
{
    public async Task<ApiResponse> GetSites(int userId)
    {
        var url = AddParametersToUrl("Client/GetClientSitesByUser", new QueryString { Key = "userId", Value = userId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        response.ProcessedData = response.GetApiDataList<ClientSite>();
        return response;
    }

    public async Task<ApiResponse> GetSiteConfigurations(int clientSiteId)
    {
        var url = AddParametersToUrl("Client/GetSiteMobileAppConfigurations", new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        response.ProcessedData = response.GetApiDataList<ListSiteMobileAppConfigurations>();
        return response;
    }

    /// <summary>
    /// Fetches the site's master data and keeps it in Realm for the report forms; offline the
    /// copy kept before stays.
    /// </summary>
    public async Task<ApiResponse> FetchMasterData(int clientSiteId)
    {
        // Offline, a successful cached response with no data is returned, so callers carry on with
        // the master data stored by an earlier fetch.
        if (!CanCallApi())
            return new ApiResponse { Status = true, StatusCode = 200, IsCached = true };

        var url = AddParametersToUrl("Home/GetMasterData", new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        if (response.IsSuccess)
        {
            var realm = RealmService.GetRealm();
            // There is one Realm row with Id 1, written with update: true, so each fetch replaces
            // the previous site's master data instead of adding rows. A failed fetch leaves the
            // old row in place.
            realm.Write(() => realm.Add(new MasterDataDto { Id = 1, Json = JsonConvert.SerializeObject(response.Data) }, update: true));
        }
        return response;
    }

    public async Task<ApiResponse> GetSiteTourStops(int clientSiteId)
    {
        var url = AddParametersToUrl("TourTracker/ListSiteTourStop", new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() });
        var response = await ApiClient.Get<ApiResponse>(url);
        response.ProcessedData = response.GetApiDataList<ListSiteTourStop>();
        return response;
    }
}
