using Microsoft.Extensions.Logging;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models.Authentication;
using OfficerReports.Models.LoneWorkerSafetyCheck;
using OfficerReports.Services.LoneWorkerSafetyCheck;
using OfficerReports.Services.Navigation;
using OfficerReports.Views.LoneWorkerSafetyCheck;
using OneSignalSDK.DotNet;
using OneSignalSDK.DotNet.Core;
using OneSignalSDK.DotNet.Core.Notifications;

namespace OfficerReports.Services.Notifications;

/// <summary>
/// This class handles notifications from OneSignal Push Notification service
/// </summary>
public class OneSignalNotificationService : IOneSignalNotificationService
{
    #region Private Method
    
    #region Fields
    private readonly ILogger<OneSignalNotificationService> _logger;
    private readonly INavigationService _navigationService;
    private readonly ILoneWorkerSafetyCheckNotificationService _loneWorkerSafetyCheckNotificationService;
    #endregion
    #endregion

    #region Public Properties
    public string ApplicationId => AppConstants.OneSignalAppId;
    /// <summary>
    /// Static, so the ids are shared by every instance and kept for the life of the process; no
    /// code here removes them.
    /// </summary>
    private static readonly HashSet<string> DisplayedNotificationIds = [];
    #endregion
    
    #region Constructor
    /// <summary>
    /// Lone worker safety check notification service for receive foreground notification
    /// </summary>
    /// <param name="logger"> To write logs </param>
    /// <param name="navigationService"> To navigate to lone worker notification page </param>
    /// <param name="loneWorkerSafetyCheckNotificationService"> To update lone worker safety check settings </param>
    public OneSignalNotificationService(ILogger<OneSignalNotificationService> logger, INavigationService navigationService,
        ILoneWorkerSafetyCheckNotificationService loneWorkerSafetyCheckNotificationService)
    {
        _logger = logger;
        _navigationService = navigationService;
        _loneWorkerSafetyCheckNotificationService = loneWorkerSafetyCheckNotificationService;
    }
    #endregion
    
    #region Private Method
    /// <summary>
    /// This method handle notification which has been received by device
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">To get notification data</param>
    private async void NotificationsOnWillDisplay(object? sender, NotificationWillDisplayEventArgs e)
    {
        // The handler is async void, so nothing outside can observe its exceptions; this catch
        // stops a bad payload or a failed popup from escaping.
        try
        {
            // Add returns false for an id already seen, so a repeated WillDisplay for the same
            // notification is suppressed and shows at most one popup.
            if (!DisplayedNotificationIds.Add(e.Notification.NotificationId))
            {
                e.PreventDefault();
                return;
            }
            
            // The id is recorded before this check, so a notification dropped while logged out
            // stays suppressed if the same id arrives again after login.
            if (string.IsNullOrEmpty(AuthTokenManager.Token))
            {
                e.PreventDefault();
                return;
            }

            e.Notification.AdditionalData.TryGetValue("customerId", out var customerIdObj);
            e.Notification.AdditionalData.TryGetValue("loneWorkerSafetyCheckLogId", out var logIdObj);
            e.Notification.AdditionalData.TryGetValue("allowedResponseTime", out var responseTimeObj);

            // A missing key gives a null string, which Convert.ToInt32 turns into 0; a non-numeric
            // value throws and lands in the catch.
            var loneWorkerSafetyCheckLogId = Convert.ToInt32(logIdObj?.ToString());
            var allowedResponseTime = Convert.ToInt32(responseTimeObj?.ToString());
            var customerId = Convert.ToInt32(customerIdObj?.ToString());
            
            // The popup is UI work, so it must run on the main thread whatever thread raised the
            // event.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                return await _navigationService.ShowPopupAsync(
                    new LoneWorkerSafetyCheckNotification(loneWorkerSafetyCheckLogId, allowedResponseTime, _loneWorkerSafetyCheckNotificationService, customerId, _logger));
            });
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "An error occured during notification processing");
        }
    }
    #endregion
    
    #region Public Method
    /// <summary>
    /// Initialize One Signal with app id
    /// </summary>
    public void Initialize()
    {
        OneSignal.Debug.LogLevel = OneSignalSDK.DotNet.Core.Debug.LogLevel.DEBUG;
        OneSignal.Initialize(ApplicationId);
        OneSignal.Notifications.WillDisplay += NotificationsOnWillDisplay;
    }
    
    /// <summary>
    /// Ask for permission to send notification
    /// </summary>
    public async Task<bool> RequestPermissionAsync()
    {
        return await OneSignal.Notifications.RequestPermissionAsync(fallbackToSettings: true);
    }
    
    /// <summary>
    /// Login specific user
    /// </summary>
    /// <param name="user"> To get user id and customer id</param>
    public void Login(Models.Authentication.User user)
    {
        // External id joins customer and user, e.g. CustomerId 12 and UserId 345 give "12-345".
        var externalUserId = $"{user.CustomerId}-{user.UserId}";
        OneSignal.Login(externalUserId);
    }
    
    /// <summary>
    /// Logout user
    /// </summary>
    public void Logout()
    {
        OneSignal.Logout();
    }
    #endregion
}
