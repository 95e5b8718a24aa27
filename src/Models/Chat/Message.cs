using CommunityToolkit.Mvvm.ComponentModel;

namespace OfficerReports.Models.Chat;

/// <summary>
/// A message of a chat group: who sent it and when, its text and pictures in MessageContent.
/// </summary>
public class Message
{
    public int MessageId { get; set; }

    public int ChatGroupId { get; set; }

    /// <summary>
    /// The officer who sent it.
    /// </summary>
    public int UserId { get; set; }

    /// <summary>
    /// When it was sent, in UTC.
    /// </summary>
    public DateTime CreatedDate { get; set; }

    public MessageContent MessageContent { get; set; }
}

public class MessageContent : ObservableObject
{
    private bool _isOffline;

    public string FullName { get; set; }

    public string Message { get; set; }

    public List<ImageContent> Images { get; set; }

    /// <summary>
    /// Set while the message could not be sent and waits in Realm (as the MessageDto with
    /// OfflineMessageId) to be resent or deleted: its error icon shows.
    /// </summary>
    public bool IsOffline
    {
        get => _isOffline;
        set => SetProperty(ref _isOffline, value);
    }

    public Guid OfflineMessageId { get; set; }
}

/// <summary>
/// A picture of a message, with its caption.
/// </summary>
public class ImageContent
{
    public string FullName { get; set; }

    public string Image { get; set; }

    public string ImageMessage { get; set; }
}
