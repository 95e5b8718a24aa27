using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using OfficerReports.Constants;
using OfficerReports.Controls;
using OfficerReports.Converters;
using OfficerReports.Helpers;
using OfficerReports.Models.MessageNotifications;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Chat;
using OfficerReports.ViewModels.Chat;
using OfficerReports.Views.Base;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.Chat;
using OfficerReports.Models;
using OfficerReports.Interfaces;
using OfficerReports.Services;
using System.Net.Http.Json;
using IAsyncDisposable = System.IAsyncDisposable;
using View = Microsoft.Maui.Controls.View;
using ContentView = Microsoft.Maui.Controls.ContentView;
using Frame = Microsoft.Maui.Controls.Frame;
using Image = Microsoft.Maui.Controls.Image;
using StackLayout = Microsoft.Maui.Controls.StackLayout;
using DataTemplate = Microsoft.Maui.Controls.DataTemplate;
using Binding = Microsoft.Maui.Controls.Binding;
using BindableLayout = Microsoft.Maui.Controls.BindableLayout;

namespace OfficerReports.Views.Chat;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChatMessageView : ContentPageBase
{
    private readonly IPlatformServices _platformServices;
    private readonly StackLayout _messagesStackLayout;
    private readonly ScrollView _scrollView;
    private readonly CollectionView _collectionView;

    /// <summary>
    /// Nullable; null means no restriction bound is set.
    /// </summary>
    public DateTime? RestrictionStartDate { get; set; }
    public DateTime? RestrictionEndDate { get; set; }

    private double[] messageLoaderHeights = [];
    private bool isProgramaticScroll = false;


    private IMessagingService chatMessageService;
    public ChatMessageView(ChatGroup chatGroup, IPlatformServices platformServices, IMessagingService chatMessageService)
    {
        _platformServices = platformServices;
        // Builds the XAML layout; named controls stay null until this runs.
        InitializeComponent();

        this.chatMessageService = chatMessageService;
        EnableAutoRefresh = true;
        // Creates its own view model instance, separate from the "vm" resource declared in XAML.
        BindingContext = new ChatMessageViewModel();

        // BindingContext may be unset, so Model can be null.
        if (Model != null)
        {
            Model.SelectedChatGroup = chatGroup;
        }

        // The received text template is the XAML one; the others are built here.
        ChatMessageTemplateSelector.SentMessageTemplate = CreateSentMessageTemplate();
        ChatMessageTemplateSelector.ReceivedImagesTemplate = new DataTemplate(CreateImagesLayout);
        ChatMessageTemplateSelector.SentImagesTemplate = CreateImagesTemplate((DataTemplate)Resources["SentImageItemTemplate"]);

        // Rotating the stack by 180 degrees puts child 0 at the visual bottom, so newest-first
        // data shows the newest message at the bottom. RightToLeft undoes the horizontal mirroring
        // that the rotation causes.
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            _messagesStackLayout = new StackLayout
            {
                FlowDirection = FlowDirection.RightToLeft,
                Rotation = 180
            };

            _scrollView = new ScrollView
            {
                Content = _messagesStackLayout
            };
            _scrollView.Scrolled += MessagesScrollView_Scrolled;

            ShowMessagesList(_scrollView);
        }
        else if (DeviceInfo.Platform == DevicePlatform.iOS)
        {
            _collectionView = new CollectionView
            {
                FlowDirection = FlowDirection.RightToLeft,
                IsGrouped = false,
                Rotation = 180,

                ItemTemplate = (DataTemplate)Resources["ChatMessageTemplateSelector"],
                ItemsSource = Model.Messages,
                RemainingItemsThreshold = 10,
                RemainingItemsThresholdReachedCommand = new Command(Model.LoadMoreChatMessages),
                SelectionMode = SelectionMode.None,
                VerticalOptions = LayoutOptions.Fill,

                Header = new BoxView { ClassId = "CollectionViewPadding" },
                GroupFooterTemplate = new DataTemplate(() =>
                {
                    var dateLabel = new Label
                    {
                        ClassId = "LatoBold_12,White",
                        HeightRequest = 28,
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(8),
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    dateLabel.SetBinding(Label.TextProperty, "MessageDate", converter: new ChatDateTimeConverter());

                    // Footers live inside the rotated list, so each footer is rotated back and set
                    // LeftToRight to read upright.
                    return new Grid
                    {
                        FlowDirection = FlowDirection.LeftToRight,
                        HorizontalOptions = LayoutOptions.Center,
                        Rotation = 180,

                        Children =
                        {
                            new BoxView
                            {
                                BackgroundColor = Colors.Transparent,
                                HeightRequest = 28,
                                CornerRadius = new CornerRadius(14),
                                Shadow = new Shadow
                                {
                                    Brush = Colors.Gray,
                                    Offset = new Point(1,3),
                                    Radius = 4
                                }
                            },
                            dateLabel
                        }
                    };
                })
            };
            _collectionView.Scrolled += MessagesView_Scrolled;
            ShowMessagesList(_collectionView);
        }
    }

    public ChatMessageViewModel Model => (ChatMessageViewModel)BindingContext;

    /// <summary>
    /// The platform's message list takes the place of the XAML one.
    /// </summary>
    private void ShowMessagesList(View list)
    {
        var grid = (Grid)messagesView.Parent;
        grid.Remove(messagesView);
        grid.Insert(0, list);
    }

    protected override void OnAppearing()
    {
        // Registering the same recipient twice with WeakReferenceMessenger throws, so a page that
        // appears again must not register again.
        if (!WeakReferenceMessenger.Default.IsRegistered<UIMessage>(this))
        {
            WeakReferenceMessenger.Default.Register<UIMessage>(this, HandlerMessageReceive);
        }

        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Unregistering here stops a hidden page from changing its layout.
        WeakReferenceMessenger.Default.Unregister<UIMessage>(this);
    }

    public override Task OnPageRefreshing()
    {


        return Task.CompletedTask;
    }

    private void MessagesView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
    {
    }

    /// <summary>
    /// The stack is turned upside down, so the top of the scroll view holds the oldest message:
    /// reaching it loads older ones.
    /// </summary>
    private void MessagesScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        if (e.ScrollY <= 0)
            Model.LoadMoreChatMessages();
    }

    /// <summary>
    /// Shown only when the message's MessageContent.IsOffline is true, so the action sheet applies
    /// to messages that failed to send; the tapped button's BindingContext is the Message row.
    /// The notice that the message is kept on the phone shows first.
    /// </summary>
    private async void ErrorIconClicked(object sender, EventArgs e)
    {
        _platformServices.ShowToast(AppResource.Offline_Chat_Message);

        // Returns the chosen label, or Cancel or null when dismissed, which matches neither branch
        // and leaves the message untouched.
        string selectedOption = await DisplayActionSheet(AppResource.OperationSelection, AppResource.Cancel, null, AppResource.Resend, AppResource.Delete);

        if (selectedOption == AppResource.Resend)
            await Model.ResendMessage(((sender as ImageButton).BindingContext as Message).MessageContent);
        else if (selectedOption == AppResource.Delete)
            await Model.DeleteMessage(((sender as ImageButton).BindingContext as Message).MessageContent);

        return;
    }

    private void MessageBoxContextMenuItemClicked(object sender, EventArgs e)
    {
        if (sender is MenuFlyoutItem menuFlyoutItem)
        {
            if (menuFlyoutItem.CommandParameter is ProfileImageMenu chatMenuItem)
            {
                string message = chatMenuItem switch
                {
                    ProfileImageMenu.EditImageProfile => "Edit Image",
                    ProfileImageMenu.ViewProfileImage => "View Profile",
                    ProfileImageMenu.ViewDriverProfile => "View Driver Profile",
                    _ => ""
                };

#if ANDROID
Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Short).Show();
#endif
            }
        }
    }

    private async void HandlerMessageReceive(object recipient, UIMessage message)
    {
        // Only the Android stack is fed by messages; on iOS the CollectionView follows
        // Model.Messages itself.
        if (_scrollView == null || _messagesStackLayout == null)
            return;

        // Children may only be changed on the UI thread, and messages can arrive from another
        // thread.
        await MainThread.InvokeOnMainThreadAsync(() =>
        {
            if (message.Action == MessageAction.Remove)
            {
                // A remove is skipped when the index is beyond the current children.
                if (_messagesStackLayout.Children.Count > message.Index)
                    _messagesStackLayout.RemoveAt(message.Index);

                return Task.CompletedTask;
            }

            var template = ChatMessageTemplateSelector.SelectTemplate(message.Message, null);
            if (template?.CreateContent() is not View view)
            {
                return Task.CompletedTask;
            }

            // The view has no height until its first layout, so scrolling waits for its first size
            // change.
            view.SizeChanged += OnSizeChanged;
            view.BindingContext = message.Message;
            // Insert uses the sender's index directly, so the stack's child order must match the
            // order of the message list.
            _messagesStackLayout.Insert(message.Index, view);

            return Task.CompletedTask;
        });
    }

    private async Task ScrollToBottom()
    {
        if (_scrollView != null && _messagesStackLayout != null)
        {
            // Scrolls to the full content height, which is read after the new child has been laid
            // out.
            await _scrollView.ScrollToAsync(0, _messagesStackLayout.Height, true);
        }
    }

    private async void OnSizeChanged(object sender, EventArgs e)
    {
        if (sender is View view)
        {
            // Unsubscribing after the first size change means each inserted view triggers only one
            // scroll.
            view.SizeChanged -= OnSizeChanged;
        }

        await ScrollToBottom();
    }

    /// <summary>
    /// Builds the template for the officer's own messages, a right-aligned card with name and text
    /// and the send time below it.
    /// A message that could not be sent shows its error icon before the time.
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

            var errorIcon = new ImageButton { HeightRequest = 18, WidthRequest = 18, Padding = 0, Margin = new Thickness(0, 0, 3, 0), Source = "error" };
            errorIcon.SetBinding(IsVisibleProperty, "MessageContent.IsOffline");
            errorIcon.Clicked += ErrorIconClicked;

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
            container.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { errorIcon, timeLabel } });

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

    /// <summary>
    /// Builds a template whose every instance is a fresh StackLayout listing one entry per picture,
    /// each drawn with imageTemplate. The factory runs once per created view, so layouts are never
    /// shared between messages.
    /// </summary>
    private static DataTemplate CreateImagesTemplate(DataTemplate imageTemplate)
    {
        return new DataTemplate(() =>
        {
            var imagesLayout = new StackLayout { StyleId = "imagesLayout" };
            // The path is relative to each message's BindingContext; a null MessageContent or
            // Images leaves the stack empty.
            imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "MessageContent.Images");
            BindableLayout.SetItemTemplate(imagesLayout, imageTemplate);
            return imagesLayout;
        });
    }

    /// <summary>
    /// Builds a vertical stack that repeats one image view per entry in the bound message's images,
    /// so each attached image gets its own row.
    /// </summary>
    private StackLayout CreateImagesLayout()
    {
        var imagesLayout = new StackLayout
        {
            StyleId = "imagesLayout"
        };

        // Path is resolved against the inherited binding context; an empty or null image list
        // leaves the stack with no children.
        imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MessageContent.Images"));
        // The template factory runs once per item.
        BindableLayout.SetItemTemplate(imagesLayout, new DataTemplate(CreateImageItemView));

        return imagesLayout;
    }

    /// <summary>
    /// One picture of another officer's message, drawn with the XAML's image item template.
    /// </summary>
    private object CreateImageItemView() => ((DataTemplate)Resources["ImageItemTemplate"]).CreateContent();
}
