using OfficerReports.Models.Base;

namespace OfficerReports.Models.Chat;

/// <summary>
/// Asks for one page of a group's messages, newest first: page 1 holds the latest PageSize.
/// </summary>
public class ChatMessagesRequest : ApiRequest
{
    public int ChatGroupId { get; set; }

    public int PageNo { get; set; }

    public int PageSize { get; set; }
}
