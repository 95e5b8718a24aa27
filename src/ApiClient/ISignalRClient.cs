using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using OfficerReports.Models.Authentication;
using OfficerReports.Models.Chat;
using OfficerReports.Services.Asot;
using OfficerReports.Services.SiteService;
using Sentry;

namespace OfficerReports.ApiClient;

/// <summary>
/// Keeps a connecting state apart from a connected one, so callers can tell a pending connection
/// from an open one.
/// </summary>
public interface ISignalRClient
{
    event EventHandler OnSignalRConnected;
    /// <summary>
    /// A chat message the hub passes on from one of the officer's groups, raised on the UI thread.
    /// </summary>
    event EventHandler<Message> OnMessageReceived;
    bool IsConnecting { get; }
    bool IsConnected { get; }
    void Connect(Action onConnect);
    void Disconnect();
    /// <summary>
    /// Returns whether the send succeeded; onSuccess is optional and may be null.
    /// </summary>
    Task<bool> SendMessage(string methodName, object data, Action onSuccess = null);
    Task SendMessage(string methodName, int userId, object data, Action onSuccess = null);
    void SendMessage(string methodName, string userName, object data);
    void SendMessage(string methodName, string data1, string data2);

}
