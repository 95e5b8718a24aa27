/*
 * Service lifecycle: Init takes a SignalR client and network utility; Destroy follows it.
 */
using OfficerReports.ApiClient;
using OfficerReports.Interfaces;

namespace OfficerReports.Services.Asot;

public interface IAsotService
{
    void Init(ISignalRClient signalRClient, INetworkUtility networkUtility);
    void Destroy();
}
