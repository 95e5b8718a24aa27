using OfficerReports.ApiClient;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models;
using OfficerReports.Models.Base;
using OfficerReports.Models.LoneWorkerSafetyCheck;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.LoneWorkerSafetyCheck;

/// <summary>
/// Keeps a SignalR client only after Init receives enabled settings; until then late alerts go over
/// HTTP only.
/// </summary>
public class LoneWorkerSafetyCheckNotificationService : ILoneWorkerSafetyCheckNotificationService
{
    #region Fields

    private readonly IRestApiClient _apiClient;
    private bool _isEnabled;
    private bool _isSubscribed;
    private ISignalRClient? _signalRClient;
    #endregion
    
    
    #region Constructor

    /// <summary>
    /// Lone worker safety check notification service for setting process
    /// </summary>
    /// <param name="apiClient"> To send api requests </param>
    public LoneWorkerSafetyCheckNotificationService(IRestApiClient apiClient)
    {
        _apiClient = apiClient;
    }
    #endregion

    #region Public Method

    /// <summary>
    /// Initialize lone worker safety check settings and signalr subscription methods
    /// </summary>
    /// <param name="signalRClient"> To subscribe signalr methods </param>
    /// <param name="settings"> To set lone worker safety settings </param>
    public void Init(ISignalRClient signalRClient, LoneWorkerSafetyCheckMobileSettings settings)
    {
        // Only the first Init with enabled settings takes effect until Destroy; later calls are
        // ignored even if their settings differ.
        if (_isSubscribed)
        {
            return;
        }

        _isEnabled = settings.IsEnabled;
        // A disabled call leaves _isSubscribed false, so a later Init can still enable it.
        if (!_isEnabled)
            return;

        _signalRClient = signalRClient;
        _isSubscribed = true;
    }
    
    /// <summary>
    /// To get lone worker safety check setting from api
    /// </summary>
    /// <param name="clientSiteId"> To get get setting for a specific site </param>
    public async Task<LoneWorkerSafetyCheckMobileSettings> LoneWorkerSafetyCheckSettings(int clientSiteId)
    {
        // This disabled default is what gets cached and returned when the API sends no data.
        var result = new LoneWorkerSafetyCheckMobileSettings
        {
            IsEnabled = false
        };

        var clientSite = new QueryString
        {
            Key = "clientSiteId",
            Value = clientSiteId.ToString()
        };

        var response = await _apiClient
                                .Get<ApiResponse>(ApiBaseService.AddParametersToUrl("Watchdog/GetWatchdogSettings", clientSite));

        // Fields are bound at runtime by these exact names; a value that cannot convert throws to
        // the caller, and nothing is cached.
        dynamic data = response.Data!;

        if (data != null)
        {
            var watchdogSettings = new LoneWorkerSafetyCheckMobileSettings();
            watchdogSettings.AlertIssueInterval = (int)data.alertIssueInterval;
            watchdogSettings.IsEnabled = data.isEnabled;
            watchdogSettings.AllowedResponseTime = data.allowedResponseTime;
            result = watchdogSettings;
            result.UpdateNextAlertTime();
        }

        // Cached on every successful call, including the disabled default.
        CacheManager.SetValue("LoneWorkerSafetyCheckMobileSettings", result);

        return result;
    }
    
    /// <summary>
    /// Unsubscribe signalr client
    /// </summary>
    public void Destroy()
    {
        // A later Init takes its client and settings again.
        _isSubscribed = false;
        _signalRClient?.Disconnect();
    }
    
    /// <summary>
    /// Update lone worker safety check log
    /// </summary>
    /// <param name="loneWorkerSafetyCheckLogId"> To update specific log </param>
    public async Task UpdateLoneWorkerSafetyCheckLog(int loneWorkerSafetyCheckLogId)
    {
        var watchdogLog = new QueryString
        {
            Key = "watchdogLogId",
            Value = loneWorkerSafetyCheckLogId.ToString()
        };

        // The log id travels in the query string; the body is null.
        await _apiClient.Post<ApiRequest, ApiResponse>(
            ApiBaseService.AddParametersToUrl("Watchdog/UpdateWatchdogLog", watchdogLog), null);
    }
    
    /// <summary>
    /// Send late alert if user did not respond timely
    /// </summary>
    /// <param name="loneWorkerSafetyCheckLogId">
    /// Log the late alert belongs to
    /// </param>
    /// 
    /// <param name="customerId">
    /// Customer the late alert belongs to
    /// </param>
    public async void SendLateAlert(int loneWorkerSafetyCheckLogId, int customerId)
    {
        try
        {
            await _apiClient.Post<ApiRequest, ApiResponse>(
                "Watchdog/LateWatchdogLog", new LateLoneWorkerSafetyCheckRequest
                {
                    CustomerId = customerId,
                    WatchdogLogId = loneWorkerSafetyCheckLogId,
                    IsCheckedIn = false
                });
        }
        catch (Exception)
        {
            // The server could not be reached over HTTP: the alert still goes over SignalR, or is
            // kept below to be sent later.
        }

        var lateLoneWorkerSafetyCheckMessage = new WatchdogRequest
        {
            CustomerId = customerId,
            WatchdogLogId = loneWorkerSafetyCheckLogId,
            IsCheckedIn = false
        };
        
        // Without a client (never initialized, or disabled), only the HTTP report is made.
        if (_signalRClient == null)
            return;
        
        var success = await _signalRClient.SendMessage("SendLateWatchdog", lateLoneWorkerSafetyCheckMessage);

        // A failed SignalR send is stored locally in Realm as a record of the unsent late alert.
        if (!success)
        {
            var realm = RealmService.GetRealm();
            await realm.WriteAsync(() =>
            {
                realm.Add(lateLoneWorkerSafetyCheckMessage.ToRealmObject());
            });
        }
    }
    #endregion
}
