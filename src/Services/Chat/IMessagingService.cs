/*
 * Fetches chat groups and chat messages from typed request objects, and each call returns an
 * ApiResponse.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.Chat;
using System.Net.Http;
using System.Threading.Tasks;

namespace OfficerReports.Services.Chat;

public interface IMessagingService
{
    Task<ApiResponse> GetChatGroups(ChatGroupsRequest request);
    Task<ApiResponse> GetChatMessages(ChatMessagesRequest request);
}
