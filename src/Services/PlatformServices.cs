/*
 * Shows a toast with the message without awaiting its display.
 */
using CommunityToolkit.Maui.Alerts;
using OfficerReports.Interfaces;

namespace OfficerReports.Services;

public class PlatformServices : IPlatformServices
{
    public void ShowToast(string message)
    {
        _ = Toast.Make(message).Show();
    }
}
