using OfficerReports.ApiClient;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Models.Asot;
using OfficerReports.ViewModels;

namespace OfficerReports.Services.Asot;

/// <summary>
/// ASOT: while a site that shows ASOT logs is open, the officer's presence at the site is reported to
/// the hub (SendAsot) at once and then every Interval, with the phone's connection type. Each report
/// is kept in Realm (AsotRequestDto) until the hub has it: offline, or when the hub call fails, it
/// waits for the next report or the hub's next connection. What happens is written to the log the
/// ASOT logs page lists.
/// </summary>
public class AsotService : IAsotService
{
    private const string LogKey = "AsotLogs";
    private static readonly TimeSpan Interval = TimeSpan.FromMinutes(5);
    private static readonly object LogSync = new();

    private ISignalRClient _signalRClient;
    private INetworkUtility _networkUtility;
    private CancellationTokenSource _running;
    private int _isSending;

    #region Log

    /// <summary>
    /// The lines written, oldest first.
    /// </summary>
    public static List<string> Logs => CacheManager.GetValue<List<string>>(LogKey) ?? new List<string>();

    public static void ClearLogs() => CacheManager.SetValue(LogKey, new List<string>());

    private static void Log(string line)
    {
        lock (LogSync)
        {
            var logs = Logs;
            logs.Add($"{DateTime.Now.ToString(AppConstants.DateTimeFormatLong)} {line}");
            CacheManager.SetValue(LogKey, logs);
        }
    }

    #endregion

    #region Methods

    public void Init(ISignalRClient signalRClient, INetworkUtility networkUtility)
    {
        Destroy();
        _signalRClient = signalRClient;
        _networkUtility = networkUtility;
        _signalRClient.OnSignalRConnected += OnConnected;
        _running = new CancellationTokenSource();
        _ = Run(_running.Token);
    }

    public void Destroy()
    {
        _running?.Cancel();
        _running = null;
        if (_signalRClient != null)
            _signalRClient.OnSignalRConnected -= OnConnected;
    }

    private async Task Run(CancellationToken token)
    {
        using var timer = new PeriodicTimer(Interval);
        try
        {
            do
            {
                await Report();
            }
            while (await timer.WaitForNextTickAsync(token));
        }
        catch (OperationCanceledException)
        {
        }
    }

    private void OnConnected(object sender, EventArgs e) => _ = SendKept();

    /// <summary>
    /// Keeps a new report and sends what is kept; with the hub not connected, the connection is
    /// opened and sends them once open.
    /// </summary>
    private async Task Report()
    {
        var request = new AsotRequest
        {
            UserId = MenuViewModel.LoggedInUser?.UserId ?? 0,
            ClientSiteId = SiteMenuViewModel.Site?.ClientSiteId ?? 0,
            ConnectionType = await _networkUtility.GetConnectionType(),
            CreatedOn = DateTime.UtcNow
        };
        var realm = RealmService.GetRealm();
        realm.Write(() => realm.Add(request.ToRealmObject()));

        if (!_networkUtility.IsInternetConnected)
            Log($"Offline: ASOT for site {request.ClientSiteId} kept on the phone");
        else if (!_signalRClient.IsConnected)
            _signalRClient.Connect(null);
        else
            await SendKept();
    }

    private async Task SendKept()
    {
        if (Interlocked.Exchange(ref _isSending, 1) == 1)
            return;

        try
        {
            var realm = RealmService.GetRealm();
            foreach (var kept in realm.All<AsotRequestDto>().ToList())
            {
                var request = (AsotRequest)kept.ToApiRequest();
                if (!await _signalRClient.SendMessage("SendAsot", request))
                {
                    Log($"ASOT for site {request.ClientSiteId} could not be sent, kept on the phone");
                    return;
                }

                realm.Write(() => realm.Remove(kept));
                Log($"ASOT sent for site {request.ClientSiteId} ({request.ConnectionType})");
            }
        }
        finally
        {
            _isSending = 0;
        }
    }

    #endregion
}
