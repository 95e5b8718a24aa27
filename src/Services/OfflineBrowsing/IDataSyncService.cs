namespace OfficerReports.Services.OfflineBrowsing;

public interface IDataSyncService
{
    /// <summary>
    /// Sends what waits on the phone now, and again whenever the phone is back online.
    /// </summary>
    void Start();

    Task SyncAsync();
}
