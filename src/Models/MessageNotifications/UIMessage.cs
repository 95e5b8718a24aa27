using OfficerReports.Models.Chat;

namespace OfficerReports.Models.MessageNotifications;

/// <summary>
/// Tells the open chat page that Message was added to or removed from the message list at Index
/// (0 is the newest).
/// </summary>
public class UIMessage
{
    public MessageAction Action { get; set; }

    public int Index { get; set; }

    public Message Message { get; set; }
}
