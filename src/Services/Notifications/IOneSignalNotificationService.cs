/*
 * Contract for initializing push notifications, asking for permission, and logging a user in and
 * out of them.
 */
using OfficerReports.Models.Authentication;

namespace OfficerReports.Services.Notifications;

public interface IOneSignalNotificationService
{
    void Initialize();
    Task<bool> RequestPermissionAsync();
    void Login(Models.Authentication.User user);
    void Logout();
}
