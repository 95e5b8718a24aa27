/*
 * Waits, with bounded polling, for a SignalR client to finish connecting and reports whether it
 * ended up connected. An idle client first gets a short window to start connecting. The code then
 * polls while the attempt is in progress.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.ApiClient;
using System;
using System.Threading.Tasks;

namespace OfficerReports.Helpers;

public static class SignalRUtility
{
    public static async Task<bool> IsSignalRConnectionSuccessful(ISignalRClient signalRClient, ILogger? logger = null)
    {
        ArgumentNullException.ThrowIfNull(signalRClient);
        logger?.LogInformation($"DataSyncService checking for SignalR connection status: is connected {signalRClient.IsConnected}, is connecting {signalRClient.IsConnecting}");
        if (!signalRClient.IsConnecting && !signalRClient.IsConnected)
        {
            logger?.LogInformation("DataSyncService waiting for SignalR to start connecting");
            // Up to five waits of 100·n² ms (100, 400, 900, 1600, 2500), ending as soon as
            // IsConnecting becomes true.
            await Utility.RetryWithExponentialBackoff(() => !signalRClient.IsConnecting, 100, 5);
        }

        logger?.LogInformation("DataSyncService waiting for SignalR to connect");
        // Delays 200, 800, 1800 and 3200 ms, then 3000 ms each from the fifth through the
        // fifteenth retry, about 39 s at most. The client may still be connecting when this
        // returns false.
        await Utility.RetryWithExponentialBackoff(() => signalRClient.IsConnecting, 200, 15, 1, 5, 3000);
        return signalRClient.IsConnected;
    }
}
