/*
 * Contract for lone worker safety check notifications. Init takes a SignalR client and the mobile
 * settings, which are fetched per site, and Destroy ends the work. Other calls update a safety
 * check log and send a late alert.
 */
using OfficerReports.ApiClient;
using OfficerReports.Models.LoneWorkerSafetyCheck;

namespace OfficerReports.Services.LoneWorkerSafetyCheck;

public interface ILoneWorkerSafetyCheckNotificationService
{
    void Init(ISignalRClient signalRClient, LoneWorkerSafetyCheckMobileSettings settings);
    Task<LoneWorkerSafetyCheckMobileSettings> LoneWorkerSafetyCheckSettings(int clientSiteId);
    void Destroy();
    Task UpdateLoneWorkerSafetyCheckLog(int loneWorkerSafetyCheckLogId);
    void SendLateAlert(int loneWorkerSafetyCheckLogId, int customerId);
}
