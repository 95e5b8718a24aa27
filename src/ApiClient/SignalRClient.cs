using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models.Chat;

namespace OfficerReports.ApiClient;

/// <summary>
/// The connection to the back end's SignalR hub at AppConstants.HubUrl, signed in with the officer's
/// bearer token. Connecting and connected are read from the connection's state: a connection being
/// started or restarted is connecting, only an open one is connected.
/// </summary>
public class SignalRClient : ISignalRClient
{
    private readonly ILogger<SignalRClient> _logger;
    private HubConnection _connection;
    private int _starting;

    public SignalRClient(ILogger<SignalRClient> logger)
    {
        _logger = logger;
    }

    public event EventHandler OnSignalRConnected;

    public event EventHandler<Message> OnMessageReceived;

    public bool IsConnecting => _starting == 1 || _connection?.State is HubConnectionState.Connecting or HubConnectionState.Reconnecting;

    public bool IsConnected => _connection?.State == HubConnectionState.Connected;

    /// <summary>
    /// Opens the connection unless one is open or opening; onConnect runs once it is open.
    /// </summary>
    public async void Connect(Action onConnect)
    {
        // A second caller while the first is still starting the connection waits for that one.
        if (IsConnecting || IsConnected || Interlocked.Exchange(ref _starting, 1) == 1)
            return;

        var connection = new HubConnectionBuilder()
            .WithUrl(AppConstants.HubUrl, options => options.AccessTokenProvider = () => Task.FromResult(AuthTokenManager.Token))
            .Build();
        connection.On<Message>("ReceiveMessage", message => MainThread.BeginInvokeOnMainThread(() => OnMessageReceived?.Invoke(this, message)));
        _connection = connection;
        try
        {
            await connection.StartAsync();
            onConnect?.Invoke();
            OnSignalRConnected?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "SignalR connection failed");
        }
        finally
        {
            _starting = 0;
        }
    }

    public void Disconnect()
    {
        var connection = _connection;
        _connection = null;
        _ = connection?.DisposeAsync();
    }

    public Task<bool> SendMessage(string methodName, object data, Action onSuccess = null) => Send(onSuccess, methodName, data);

    public Task SendMessage(string methodName, int userId, object data, Action onSuccess = null) => Send(onSuccess, methodName, userId, data);

    public void SendMessage(string methodName, string userName, object data) => _ = Send(null, methodName, userName, data);

    public void SendMessage(string methodName, string data1, string data2) => _ = Send(null, methodName, data1, data2);

    /// <summary>
    /// Calls the hub method and waits for the hub to answer; false when not connected or the call
    /// failed.
    /// </summary>
    private async Task<bool> Send(Action onSuccess, string methodName, params object[] args)
    {
        var connection = _connection;
        if (connection?.State != HubConnectionState.Connected)
            return false;

        try
        {
            await connection.InvokeCoreAsync(methodName, args);
            onSuccess?.Invoke();
            return true;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "SignalR call {Method} failed", methodName);
            return false;
        }
    }
}
