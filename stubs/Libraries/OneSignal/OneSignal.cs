// Stand-in for the OneSignal push SDK (OneSignalSDK.DotNet, not served here): a push service is not
// rebuilt. It keeps what the app tells it (app id, external user id) and lets the host or a test
// deliver a notification to the app with Notifications.Deliver.
using OneSignalSDK.DotNet.Core.Notifications;

namespace OneSignalSDK.DotNet
{
    public static class OneSignal
    {
        public static DebugManager Debug { get; } = new();
        public static NotificationsManager Notifications { get; } = new();
        public static UserManager User { get; } = new();

        public static string AppId { get; private set; }

        public static void Initialize(string appId) => AppId = appId;

        public static void Login(string externalId) => User.ExternalId = externalId;

        public static void Logout() => User.ExternalId = null;

        /// <summary>
        /// A new app process starts with the SDK as it was never called.
        /// </summary>
        public static void ResetForNewProcess()
        {
            AppId = null;
            User.ExternalId = null;
            Notifications.ResetForNewProcess();
        }
    }

    public class DebugManager
    {
        public Core.Debug.LogLevel LogLevel { get; set; }
    }

    public class UserManager
    {
        public string ExternalId { get; internal set; }
    }

    public class NotificationsManager
    {
        public event EventHandler<NotificationWillDisplayEventArgs> WillDisplay;

        public bool Permission { get; private set; }

        internal void ResetForNewProcess() => WillDisplay = null;

        public Task<bool> RequestPermissionAsync(bool fallbackToSettings)
        {
            Permission = true;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Delivers a notification to the app while it is in the foreground, as the push service
        /// does. Returns false when the app prevented its default display.
        /// </summary>
        public bool Deliver(string notificationId, IDictionary<string, object> additionalData)
        {
            var args = new NotificationWillDisplayEventArgs(new Notification(notificationId, additionalData));
            WillDisplay?.Invoke(this, args);
            return !args.IsPrevented;
        }
    }
}

namespace OneSignalSDK.DotNet.Core.Debug
{
    public enum LogLevel
    {
        NONE,
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG,
        VERBOSE
    }
}

namespace OneSignalSDK.DotNet.Core.Notifications
{
    public interface INotification
    {
        string NotificationId { get; }
        IDictionary<string, object> AdditionalData { get; }
    }

    public class Notification : INotification
    {
        public Notification(string notificationId, IDictionary<string, object> additionalData)
        {
            NotificationId = notificationId;
            AdditionalData = additionalData ?? new Dictionary<string, object>();
        }

        public string NotificationId { get; }
        public IDictionary<string, object> AdditionalData { get; }
    }

    public class NotificationWillDisplayEventArgs : EventArgs
    {
        public NotificationWillDisplayEventArgs(INotification notification) => Notification = notification;

        public INotification Notification { get; }

        public bool IsPrevented { get; private set; }

        public void PreventDefault() => IsPrevented = true;
    }
}
