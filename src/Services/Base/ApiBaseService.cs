using OfficerReports.ApiClient;
using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Models;
using OfficerReports.Models.Base;
using OfficerReports.Resources.Strings;
using Realms;

namespace OfficerReports.Services.Base;

/// <summary>
/// What every service shares: the API client, query strings, the connectivity check and the
/// Realm cache for what waits to be sent or was fetched before.
/// </summary>
public class ApiBaseService
{
    protected IRestApiClient ApiClient => App.ServiceProvider.GetRequiredService<IRestApiClient>();

    public static string AddParametersToUrl(string url, params QueryString[] parameters)
    {
        var query = string.Join("&", parameters.Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value ?? string.Empty)}"));
        if (string.IsNullOrEmpty(query))
            return url;
        return url + (url.Contains('?') ? "&" : "?") + query;
    }

    protected bool CanCallApi()
    {
        return App.ServiceProvider.GetRequiredService<INetworkUtility>().IsInternetConnected;
    }

    /// <summary>
    /// Keeps the request's Realm copy to be sent when the phone is back online, and answers as the
    /// server would, with IsCached set.
    /// </summary>
    protected Task<ApiResponse> CacheData(ApiRequest request)
    {
        var dto = request.ToRealmObject();
        var id = Guid.NewGuid();
        if (dto is ICachedRequestDto cachedDto)
            cachedDto.Id = id;

        var realm = RealmService.GetRealm();
        realm.Write(() => realm.Add(dto));

        return Task.FromResult(new ApiResponse
        {
            Status = true,
            StatusCode = 200,
            IsCached = true,
            CachedDataId = id,
            Message = AppResource.Report_Cached
        });
    }

    /// <summary>
    /// Keeps a report's files in Realm to be uploaded later: with the cached report (reportId) or,
    /// when only their upload failed, with the server's report id the files carry (EntityId).
    /// </summary>
    public void CacheFiles(IList<Models.FileInfo> files, Guid reportId, int entityType, string purpose, string section, int customerId, int siteId, int customReportId = 0)
    {
        var realm = RealmService.GetRealm();
        realm.Write(() =>
        {
            foreach (var file in files)
            {
                realm.Add(new FileInfoDto
                {
                    ReportId = reportId,
                    EntityId = file.EntityId,
                    EntityType = entityType,
                    Purpose = purpose,
                    Section = section,
                    CustomerId = customerId,
                    SiteId = siteId,
                    CustomReportId = customReportId,
                    FileName = file.FileName,
                    FullPath = file.FullPath,
                    ContentType = file.ContentType,
                    Size = file.Size
                });
            }
        });
    }

    /// <summary>
    /// The model last fetched and kept in Realm as T, or null when none was.
    /// </summary>
    protected ApiData GetCachedApiData<T>() where T : RealmObject, IApiData
    {
        return RealmService.GetRealm().All<T>().FirstOrDefault()?.ToApiObject();
    }
}
