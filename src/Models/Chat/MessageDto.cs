using Realms;

namespace OfficerReports.Models.Chat;

/// <summary>
/// A message that could not be sent, kept in Realm until the officer resends or deletes it.
/// </summary>
public class MessageDto : RealmObject
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public int ChatGroupId { get; set; }

    public int UserId { get; set; }

    public string FullName { get; set; }

    public string Message { get; set; }

    public DateTimeOffset CreatedDate { get; set; }

    public Message ToMessage() => new()
    {
        ChatGroupId = ChatGroupId,
        UserId = UserId,
        CreatedDate = CreatedDate.UtcDateTime,
        MessageContent = new MessageContent { FullName = FullName, Message = Message, IsOffline = true, OfflineMessageId = Id }
    };
}
