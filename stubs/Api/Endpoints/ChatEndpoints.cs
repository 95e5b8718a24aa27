using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Chat: the groups an officer is a member of and their messages, newest first a page at a time.
/// Messages are sent over the hub, which passes each on to the group's other members.
/// </summary>
public static class ChatEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/Chat/GetChatGroups", async (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var userId = (int)(await Body.ReadAsync(request))["userId"]!;
            return Reply.Ok(new JsonArray(store["chatGroups"].Where(g => IsMember(g, userId))
                .Select(g => (JsonNode)new JsonObject { ["chatGroupId"] = (int)g["chatGroupId"]!, ["groupName"] = (string)g["groupName"] }).ToArray()));
        });

        app.MapPost("/Chat/GetChatMessages", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var body = await Body.ReadAsync(request);
            var groupId = (int)body["chatGroupId"]!;
            if (Group(store, groupId) is not { } group || !IsMember(group, (int)user["userId"]!))
                return Reply.Fail("No such chat group");

            int pageNo = (int)body["pageNo"]!, pageSize = (int)body["pageSize"]!;
            return Reply.Ok(new JsonArray(store["chatMessages"].Where(m => (int)m["chatGroupId"]! == groupId)
                .OrderByDescending(m => (DateTime)m["createdDate"]!).Skip((pageNo - 1) * pageSize).Take(pageSize)
                .Select(m => m.DeepClone()).ToArray()));
        });

        // Not called by the app: another member posts to a group, as their phone does over the hub.
        app.MapPost("/Chat/PostMessage", async (IHubContext<StubHub> hub, int userId, int chatGroupId, string message) =>
        {
            var user = store["users"].First(u => (int)u["userId"]! == userId);
            var content = new JsonObject { ["message"] = message };
            return Reply.Ok(await Post(store, hub.Clients, user, new JsonObject { ["chatGroupId"] = chatGroupId, ["messageContent"] = content }));
        });
    }

    /// <summary>
    /// The hub group of one officer's connections.
    /// </summary>
    public static string UserGroup(int userId) => $"user-{userId}";

    /// <summary>
    /// Keeps a message a member sends to a group and passes it on to the other members' phones.
    /// </summary>
    public static async Task<JsonObject> Post(Store store, IHubClients<IClientProxy> clients, JsonObject user, JsonObject message)
    {
        var userId = (int)user["userId"]!;
        var group = Group(store, (int)message["chatGroupId"]!);
        if (group == null || !IsMember(group, userId))
            throw new HubException("No such chat group");

        var content = message["messageContent"]!.AsObject();
        var record = store.Insert("chatMessages", new JsonObject
        {
            ["chatGroupId"] = (int)group["chatGroupId"]!,
            ["userId"] = userId,
            ["createdDate"] = DateTime.UtcNow,
            ["messageContent"] = new JsonObject
            {
                ["fullName"] = $"{user["firstName"]} {user["lastName"]}",
                ["message"] = (string)content["message"],
                ["images"] = content["images"]?.DeepClone()
            }
        }, "messageId");

        var others = group["memberIds"]!.AsArray().Select(m => (int)m!).Where(m => m != userId).Select(UserGroup).ToList();
        await clients.Groups(others).SendAsync("ReceiveMessage", record.DeepClone());
        return record;
    }

    private static JsonObject Group(Store store, int chatGroupId) =>
        store["chatGroups"].FirstOrDefault(g => (int)g["chatGroupId"]! == chatGroupId);

    private static bool IsMember(JsonObject group, int userId) =>
        group["memberIds"]!.AsArray().Any(m => (int)m! == userId);
}
