using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using OfficerReports.Views.Base;


namespace OfficerReports.Views.Chat;

public partial class ChatMessageView : ContentPageBase
{
    /// <summary>
    /// Returns the layout as object so it can serve as a DataTemplate factory.
    /// </summary>
    private static object LoadDataTemplate()
    {
        // Rotation 180 turns this entry back upright because the chat list is drawn upside down;
        // removing it leaves each message inverted.
        var messageLayout = new StackLayout
        {
            FlowDirection = FlowDirection.LeftToRight,
            Margin = new Thickness(0, 15),
            Rotation = 180,
            Spacing = 3
        };

        var messageLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(20, 0)
        };
        messageLabel.SetBinding(Label.TextProperty, new Binding("MessageContent.Message"));
        messageLabel.StyleClass = new List<string> { "LatoSemiBold_14", "Primary" };
        messageLayout.Children.Add(messageLabel);

        var timeLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center
        };
        // "hh" is a 12-hour clock with a leading zero and "tt" the culture's AM/PM marker, so
        // 14:05 shows as "02:05 PM".
        timeLabel.SetBinding(Label.TextProperty, new Binding("MessageContent.DateTime", stringFormat: "{0:hh:mm tt}"));
        timeLabel.StyleClass = new List<string> { "LatoRegular_12", "Secondary" };
        messageLayout.Children.Add(timeLabel);

        return messageLayout;
    }
}
