using OfficerReports.Models.Chat;
using OfficerReports.Services.User;

namespace OfficerReports.Views.Chat;

/// <summary>
/// Picks a message's template: the officer's own messages (sent) apart from the others' (received),
/// and those with pictures apart from text ones.
/// </summary>
public class ChatMessageTemplateSelector : DataTemplateSelector
{
    public DataTemplate ReceivedMessageTemplate { get; set; }
    public DataTemplate SentMessageTemplate { get; set; }
    public DataTemplate ReceivedImagesTemplate { get; set; }
    public DataTemplate SentImagesTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        var message = (Message)item;
        var isSent = message.UserId == App.ServiceProvider.GetRequiredService<IUserService>().GetLoggedInUserInfo()?.UserId;
        if (message.MessageContent.Images?.Count > 0)
            return isSent ? SentImagesTemplate : ReceivedImagesTemplate;
        return isSent ? SentMessageTemplate : ReceivedMessageTemplate;
    }
}
