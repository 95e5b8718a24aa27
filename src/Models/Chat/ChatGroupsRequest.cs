using OfficerReports.Models.Base;

namespace OfficerReports.Models.Chat;

/// <summary>
/// Asks for the chat groups an officer is a member of.
/// </summary>
public class ChatGroupsRequest : ApiRequest
{
    public int UserId { get; set; }
}
