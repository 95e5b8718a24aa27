/*
 * Shows alerts and confirmations on the first window's page, and drives the shared top banner by
 * setting its Type and Message. When there is no application, window or page, the alert calls
 * return a completed task and Confirm answers false.
 */
using OfficerReports.Resources.Strings;

namespace OfficerReports.Services.Dialog;

/// <summary>
/// Shows alerts on the window's root page, which stays attached while pages are pushed on it.
/// </summary>
public class DialogService : IDialogService
{
    private static Page RootPage => Application.Current?.Windows.FirstOrDefault()?.Page;

    public void ShowMessage(string title, string message)
    {
        // The alert task is discarded, so this returns before the officer dismisses the alert.
        _ = ShowMessageAsync(title, message);
    }

    public Task ShowMessageAsync(string title, string message)
    {
        var page = RootPage;
        return page == null ? Task.CompletedTask : page.DisplayAlert(title, message, AppResource.Ok);
    }

    public Task<bool> Confirm(string message, string title = null)
    {
        var page = RootPage;
        return page == null
            ? Task.FromResult(false)
            : page.DisplayAlert(title ?? AppResource.Confirm, message, AppResource.Yes, AppResource.No);
    }

    public void ShowOrUpdateTopNotificationBanner(string message, TopNotificationBannerType type)
    {
        TopNotificationBanner.Current.Type = type;
        TopNotificationBanner.Current.Message = message;
    }

    public void HideTopNotificationBanner()
    {
        TopNotificationBanner.Current.Message = null;
    }
}
