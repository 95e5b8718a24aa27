/*
 * Replays work stored in Realm while offline: queued requests are posted to their endpoints, files
 * tied to a report the server knows are uploaded, and late safety check alerts go out over
 * SignalR. Each item leaves Realm only after it succeeds, so a failed one waits for the next run.
 * Runs begin at Start and whenever connectivity returns to Internet, and the top banner shows
 * progress and outcome.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.ApiClient;
using OfficerReports.Helpers;
using OfficerReports.Models;
using OfficerReports.Models.Base;
using OfficerReports.Models.DataReports;
using OfficerReports.Models.LoneWorkerSafetyCheck;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Base;
using OfficerReports.Services.Dialog;
using OfficerReports.Services.Storage;
using Realms;

namespace OfficerReports.Services.OfflineBrowsing;

/// <summary>
/// Sends the requests and files kept in Realm while the phone was offline, then removes them.
/// </summary>
public class DataSyncService : ApiBaseService, IDataSyncService
{
    /// <summary>
    /// Found once by reflection: a type is replayed only if it implements ICachedRequestDto and
    /// derives from RealmObject, since SendRequest removes it from Realm as a RealmObject.
    /// </summary>
    private static readonly Type[] CachedRequestTypes = typeof(DataSyncService).Assembly.GetTypes()
        .Where(t => typeof(ICachedRequestDto).IsAssignableFrom(t) && t.IsSubclassOf(typeof(RealmObject)))
        .ToArray();

    private readonly IAzureStorageService _azureStorageService;
    private readonly IFileStorageService _fileStorageService;
    private readonly IDialogService _dialogService;
    private readonly ISignalRClient _signalRClient;
    private readonly ILogger<DataSyncService> _logger;
    /// <summary>
    /// Holds 1 while a sync runs and 0 otherwise; it is an int so that Interlocked.Exchange can
    /// test and set it atomically.
    /// </summary>
    private int _isSyncing;

    public DataSyncService(IAzureStorageService azureStorageService, IFileStorageService fileStorageService,
        IDialogService dialogService, ISignalRClient signalRClient, ILogger<DataSyncService> logger)
    {
        _signalRClient = signalRClient;
        _azureStorageService = azureStorageService;
        _fileStorageService = fileStorageService;
        _dialogService = dialogService;
        _logger = logger;
    }

    public void Start()
    {
        Microsoft.Maui.Networking.Connectivity.Current.ConnectivityChanged += (_, e) =>
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
                _ = SyncAsync();
        };
        _ = SyncAsync();
    }

    public async Task SyncAsync()
    {
        // Skips the run when the API cannot be called, no auth token is held, or a run is already
        // going. Exchange sets 1 and returns the old value, so of two concurrent callers only the
        // one that saw 0 goes on.
        if (!CanCallApi() || string.IsNullOrEmpty(AuthTokenManager.Token) || Interlocked.Exchange(ref _isSyncing, 1) == 1)
            return;

        try
        {
            var realm = RealmService.GetRealm();
            var requests = CachedRequestTypes.SelectMany(type => CachedRequests(realm, type)).ToList();
            var files = realm.All<FileInfoDto>().ToList();
            var lateAlerts = realm.All<WatchdogDto>().ToList();
            if (requests.Count == 0 && files.Count == 0 && lateAlerts.Count == 0)
                return;

            _dialogService.ShowOrUpdateTopNotificationBanner(AppResource.Notification_Banner_Sync_Service_Busy, TopNotificationBannerType.InProgress);
            var failed = false;
            // Requests go first because sending one stamps its files with the server's report id,
            // and UploadFiles takes only stamped files, so both can finish in one run. A failure
            // is remembered but does not stop the other items.
            foreach (var request in requests)
                failed |= !await SendRequest(realm, request);
            failed |= !await UploadFiles(realm);
            if (lateAlerts.Count > 0)
                failed |= !await SendLateAlerts(realm, lateAlerts);

            if (failed)
                _dialogService.ShowOrUpdateTopNotificationBanner(AppResource.Notification_Banner_Sync_Service_Error, TopNotificationBannerType.Error);
            else
                _dialogService.ShowOrUpdateTopNotificationBanner(AppResource.Notification_Banner_Upload_Successful, TopNotificationBannerType.Success);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "DataSyncService failed");
            _dialogService.ShowOrUpdateTopNotificationBanner(AppResource.Notification_Banner_Sync_Service_Error, TopNotificationBannerType.Error);
        }
        finally
        {
            // Cleared on every exit from the try, exceptions included, so a later connectivity
            // change can start a new run.
            _isSyncing = 0;
        }
    }

    /// <summary>
    /// Realm.All&lt;T&gt; is generic, so it is invoked through reflection with the runtime type.
    /// The result is copied into a list before rows are removed.
    /// </summary>
    private static IEnumerable<ICachedRequestDto> CachedRequests(Realm realm, Type type)
    {
        var all = typeof(Realm).GetMethod(nameof(Realm.All))!.MakeGenericMethod(type);
        return ((IQueryable)all.Invoke(realm, null)!).Cast<ICachedRequestDto>().ToList();
    }

    /// <summary>
    /// Posts a cached request; its files then wait for upload with the server's report id.
    /// </summary>
    private async Task<bool> SendRequest(Realm realm, ICachedRequestDto request)
    {
        var response = await ApiClient.Post<ApiRequest, ApiResponse>(request.Endpoint, request.ToApiRequest());
        if (response == null || !response.IsSuccess)
        {
            _logger.LogWarning("DataSyncService could not send {Request}: {Message}", request.GetType().Name, response?.Message);
            return false;
        }

        // Read dynamically from the response data, this is null when the data or its reportId is
        // missing. Files stamped with null are left out by UploadFiles.
        var reportId = (int?)response.Data?.reportId;
        var files = realm.All<FileInfoDto>().Where(f => f.ReportId == request.Id).ToList();
        // Removing the request and stamping its files share one write transaction, so a sent
        // request is never resent with its files left unlinked.
        realm.Write(() =>
        {
            realm.Remove((RealmObject)request);
            foreach (var file in files)
                file.EntityId = reportId;
        });
        return true;
    }

    /// <summary>
    /// Sends the late safety check alerts the hub could not take before, once it is connected.
    /// </summary>
    private async Task<bool> SendLateAlerts(Realm realm, List<WatchdogDto> lateAlerts)
    {
        if (!await SignalRUtility.IsSignalRConnectionSuccessful(_signalRClient, _logger))
            return false;

        var sent = true;
        foreach (var alert in lateAlerts)
        {
            // Each alert is removed as soon as the hub accepts it, so after a partial run only the
            // rest are resent.
            if (await _signalRClient.SendMessage("SendLateWatchdog", alert.ToApiRequest()))
                realm.Write(() => realm.Remove(alert));
            else
                sent = false;
        }
        return sent;
    }

    /// <summary>
    /// Uploads the files whose report is on the server, one upload per report.
    /// </summary>
    private async Task<bool> UploadFiles(Realm realm)
    {
        var uploaded = true;
        // Only files with an EntityId, meaning their report is on the server, are taken. Grouping
        // by entity, type, site, customer and custom report gives one upload per report.
        var reports = realm.All<FileInfoDto>().Where(f => f.EntityId != null).ToList()
            .GroupBy(f => (f.EntityId, f.EntityType, f.SiteId, f.CustomerId, f.CustomReportId));
        foreach (var report in reports)
        {
            var directories = report.GroupBy(f => (f.Purpose, f.Section))
                .Select(d => new BlobFilesDirectoryInfo { Purpose = d.Key.Purpose, Section = d.Key.Section, Files = d.Select(f => f.ToFileInfo()).ToList() })
                .ToList();
            var entityRequest = new EntityRequest
            {
                EntityId = report.Key.EntityId!.Value,
                EntityTypeId = report.Key.EntityType,
                SiteId = report.Key.SiteId,
                CustomerId = report.Key.CustomerId,
                CustomReportId = report.Key.CustomReportId
            };

            // Retry count 0 with background true means one attempt and no popup. A failed report
            // keeps its files stored for the next run.
            if (await _azureStorageService.UploadFiles(directories, entityRequest, 0, true) != FileUploadStatus.Success)
            {
                uploaded = false;
                continue;
            }

            var files = report.ToList();
            realm.Write(() => files.ForEach(realm.Remove));
            files.ForEach(f => _fileStorageService.ClearFileFromCache(f.FullPath));
        }
        return uploaded;
    }
}
