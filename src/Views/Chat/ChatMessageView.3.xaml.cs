namespace OfficerReports.Views.Chat;

using ViewModels.Chat;
using DateTimeExtensions;
using Microsoft.Maui.Controls.Core;
using OfficerReports.Views.Base;
using ViewModels.Base;
using Resources.Strings;
using OfficerReports.Services.Rest;
using OfficerReports.Services;
using OfficerReports.Services.Message;
using OfficerReports.Models.PatrolReports;
using OfficerReports.Controls;

public partial class ChatMessageView : ContentPageBase
{
    /// <summary>
    /// Nullable; null means no restriction bound is set.
    /// </summary>
    public DateTime? RestrictionStartDate { get; set; }
    public DateTime? RestrictionEndDate { get; set; }

    private double[] messageLoaderHeights = [];
    private bool isProgramaticScroll = false;


    private IChatMessageService chatMessageService;
    public ChatMessageView(IChatMessageService chatMessageService)
    {

        InitializeComponent();

        this.chatMessageService = chatMessageService;
        EnableAutoRefresh = true;

    }

    public override Task OnPageRefreshing()
    {


        return Task.CompletedTask;
    }

    /// <summary>
    /// Builds the template for the officer's own messages, a right-aligned card with name and text
    /// and the send time below it.
    /// </summary>
    private DataTemplate CreateSentMessageTemplate()
    {
        return new DataTemplate(() =>
        {
            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                StyleClass = new List<string> { "LatoSemiBold_14", "LightGrey" }
            };
            nameLabel.SetBinding(Label.TextProperty, "MessageContent.FullName");

            var messageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                MaximumWidthRequest = 300,
                MinimumWidthRequest = 150,
                TextType = TextType.Html,
                StyleClass = new List<string> { "LatoSemiBold_16", "Primary" }
            };
            messageLabel.SetBinding(Label.TextProperty, "MessageContent.Message");

            var messageStack = new StackLayout();
            messageStack.Children.Add(nameLabel);
            messageStack.Children.Add(messageLabel);

            var card = new CardView
            {
                CardViewPaddingStyle = FindResource("MessageBoxStyle") as Style,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Content = messageStack
            };

            var timeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                TextTransform = TextTransform.Uppercase,
                StyleClass = new List<string> { "LatoRegular_12", "Secondary" }
            };
            // CreatedDate is passed through the UTC-to-local converter before formatting, so
            // "{0:hh:mm tt}" shows a 12-hour local time such as "02:05 PM". If the converter is
            // not found, the raw value is formatted.
            timeLabel.SetBinding(Label.TextProperty, new Binding("CreatedDate",
                converter: FindResource("UtcToLocalDateTimeConverter") as IValueConverter,
                stringFormat: "{0:hh:mm tt}"));

            // Rotation of 180 turns this item upside down, so it presumably sits in a list that is
            // itself rotated 180 degrees to show the newest messages at the bottom. Removing it
            // alone would show the bubble upside down.
            var container = new StackLayout
            {
                FlowDirection = FlowDirection.LeftToRight,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(20, 10),
                Rotation = 180,
                Spacing = 5
            };
            container.Children.Add(card);
            container.Children.Add(timeLabel);

            return container;
        });
    }

    /// <summary>
    /// Looks in the page's own resources first, then in the application's. Returns null when
    /// neither has the key, so callers cast with "as" and get null instead of an exception.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        return null;
    }
}
