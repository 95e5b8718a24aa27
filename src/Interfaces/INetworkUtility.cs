/*
 * Reports whether the device has internet access and names the active connection, using MAUI
 * Connectivity and the Phone permission. GetConnectionType checks access first, prefers WiFi over
 * cellular, and calls the implementer's GetNetworkType only once phone permission is granted,
 * prompting for it if needed.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using OfficerReports.Resources.Strings;

namespace OfficerReports.Interfaces
{
    public interface INetworkUtility
    {
        bool IsInternetConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;

        string GetNetworkType();

        async Task<string> GetConnectionType()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return AppResource.No_Internet;

            var profiles = Connectivity.ConnectionProfiles;

            if (profiles.Contains(ConnectionProfile.WiFi))
                return AppResource.Wifi;

            if (profiles.Contains(ConnectionProfile.Cellular))
            {
                // If permission is denied, the generic mobile label is returned instead of a
                // detailed type.
                var status = await GetPhonePermission();
                return status == PermissionStatus.Granted
                    ? GetNetworkType()
                    : AppResource.Mobile_Internet;
            }

            // Reached when access is Internet but neither WiFi nor Cellular is listed, such as
            // Ethernet only.
            return AppResource.No_Internet;
        }

        private async Task<PermissionStatus> GetPhonePermission()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Phone>();
            // Prompts only when not already granted, so a granted user sees no dialog.
            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<Permissions.Phone>();
            return status;
        }
    }
}
