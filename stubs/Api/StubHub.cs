using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR;
using OfficerReports.StubApi.Endpoints;

namespace OfficerReports.StubApi;

/// <summary>
/// The back end's SignalR hub at /hub. A connection is signed in with the token the app passes
/// (access_token); one with no known token is closed.
/// </summary>
public class StubHub : Hub
{
    private readonly Store _store;

    public StubHub(Store store)
    {
        _store = store;
    }

    private JsonObject SignedInUser => (JsonObject)Context.Items["user"];

    public override async Task OnConnectedAsync()
    {
        var user = _store.UserOf(Context.GetHttpContext()!.Request);
        if (user == null)
            Context.Abort();
        else
        {
            Context.Items["user"] = user;
            await Groups.AddToGroupAsync(Context.ConnectionId, ChatEndpoints.UserGroup((int)user["userId"]!));
        }
        await base.OnConnectedAsync();
    }

    /// <summary>
    /// A late lone worker safety check alert, sent by the app after the HTTP one.
    /// </summary>
    public void SendLateWatchdog(JsonObject alert) => WatchdogEndpoints.RecordLateAlert(_store, SignedInUser, alert, "hub");

    /// <summary>
    /// An ASOT report: the officer at a site; kept in asotRequests with the signed-in user.
    /// </summary>
    public void SendAsot(JsonObject request)
    {
        request["senderUserId"] = (int)SignedInUser["userId"]!;
        request["receivedAt"] = DateTime.UtcNow;
        _store.Insert("asotRequests", request, "asotRequestId");
    }

    /// <summary>
    /// A chat message the officer sends to one of their groups; the other members receive it.
    /// </summary>
    public Task SendMessage(JsonObject message) => ChatEndpoints.Post(_store, Clients, SignedInUser, message);
}
