/*
 * Contract for one-button alerts in fire-and-forget and awaitable form, yes-or-no confirmations,
 * and showing, updating or hiding the top notification banner.
 */
namespace OfficerReports.Services.Dialog;

public interface IDialogService
{
    void ShowMessage(string title, string message);
    Task ShowMessageAsync(string title, string message);
    Task<bool> Confirm(string message, string title = null);
    void ShowOrUpdateTopNotificationBanner(string message, TopNotificationBannerType type);
    void HideTopNotificationBanner();
}
