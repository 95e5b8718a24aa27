using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using OfficerReports.Converters;
using OfficerReports.Helpers;
using OfficerReports.Models.MessageNotifications;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.Chat;
using OfficerReports.Views.Base;

using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.Chat;
using OfficerReports.Models;
using OfficerReports.Interfaces;

namespace OfficerReports.Views.Chat;

public partial class ChatMessageView : ContentPageBase
{
    private readonly IPlatformServices _platformServices;
    private readonly StackLayout _messagesStackLayout;
    private readonly ScrollView _scrollView;
    private readonly CollectionView _collectionView;

    public ChatMessageView(ChatGroup chatGroup, IPlatformServices platformServices)
    {
        _platformServices = platformServices;
        InitializeComponent();

        // BindingContext may be unset, so Model can be null.
        if (Model != null)
        {
            Model.SelectedChatGroup = chatGroup;
        }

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

            Content.Add(_scrollView);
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
            Content.Add(_collectionView);
        }
    }

    public ChatMessageViewModel Model => (ChatMessageViewModel)BindingContext;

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

    private void MessagesView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
    {
    }

    void ErrorIconClicked(object sender, EventArgs e)
    {
        _platformServices.ShowToast(AppResource.Offline_Chat_Message);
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
}
