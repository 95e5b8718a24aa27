/*
 * Fetches chat groups and messages through the API client; groups are also kept in Realm per user
 * so they can be answered offline, while messages are fetched only from the server.
 */
using Newtonsoft.Json;
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Models.Chat;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.Chat;

public class MessagingService : ApiBaseService, IMessagingService
{
    /// <summary>
    /// The officer's groups; they are kept in Realm, and offline the kept ones are answered.
    /// </summary>
    public async Task<ApiResponse> GetChatGroups(ChatGroupsRequest request)
    {
        var realm = RealmService.GetRealm();
        if (!CanCallApi())
        {
            // Looked up by primary key with the user id, the key the copy is stored under below; a
            // user with nothing kept gets an empty list, not null.
            var cached = realm.Find<ChatGroupsResultDto>(request.UserId);
            return new ApiResponse { Status = true, StatusCode = 200, IsCached = true, ProcessedData = cached?.ToChatGroups() ?? new List<ChatGroup>() };
        }

        var response = await ApiClient.Post<ChatGroupsRequest, ApiResponse>("Chat/GetChatGroups", request);
        var groups = response.GetApiDataList<ChatGroup>();
        response.ProcessedData = groups;
        // Only a successful answer is kept, and update: true overwrites the user's earlier list
        // instead of adding a second object with the same key.
        if (response.IsSuccess)
            realm.Write(() => realm.Add(new ChatGroupsResultDto { UserId = request.UserId, Json = JsonConvert.SerializeObject(groups) }, update: true));

        return response;
    }

    /// <summary>
    /// One page of a group's messages, newest first.
    /// </summary>
    public async Task<ApiResponse> GetChatMessages(ChatMessagesRequest request)
    {
        var response = await ApiClient.Post<ChatMessagesRequest, ApiResponse>("Chat/GetChatMessages", request);
        response.ProcessedData = response.GetApiDataList<Message>();
        return response;
    }
}
