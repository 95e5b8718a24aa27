/*
 * Shows one chat group's messages newest first, fetching them ten at a time through the messaging
 * service, merging in unsent messages kept in Realm and adding hub messages as they arrive. Every
 * change to Messages goes through Insert or DeleteMessage, which send a UIMessage with the same
 * index so the page can mirror it. A message the hub cannot take is stored as a MessageDto in
 * Realm, where ResendMessage or DeleteMessage later removes it. OnAppearing and OnDisappearing
 * pair the hub subscription with the open-group notice.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using OfficerReports.ApiClient;
using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Models.Base;
using OfficerReports.Models.Chat;
using OfficerReports.Models.MessageNotifications;
using OfficerReports.Services.Chat;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.Chat;

/// <summary>
/// The messages of the selected chat group, newest first: the latest page when the group opens, older
/// pages as the officer scrolls up, others' messages as the hub passes them on, and the officer's own.
/// Each change of the list is told to the page as a UIMessage.
/// </summary>
public partial class ChatMessageViewModel : ViewModelBase
{
    #region DataMembers

    /// <summary>
    /// Serves both as the request's page size and as the test for whether more pages exist.
    /// </summary>
    private const int PageSize = 10;
    private ChatGroup _selectedChatGroup;
    private string _newMessage;
    /// <summary>
    /// Pages fetched so far; it rises only when a fetch succeeds, so a failed first page is tried
    /// again on the next OnAppearing.
    /// </summary>
    private int _loadedPages;
    /// <summary>
    /// Turns false once a page brings fewer than PageSize messages.
    /// </summary>
    private bool _hasMoreMessages = true;

    #endregion

    #region Properties

    /// <summary>
    /// These services are resolved from App.ServiceProvider on each access.
    /// </summary>
    private static IMessagingService MessagingService => App.ServiceProvider.GetRequiredService<IMessagingService>();

    private static ISignalRClient SignalRClient => App.ServiceProvider.GetRequiredService<ISignalRClient>();

    private static IUserService UserService => App.ServiceProvider.GetRequiredService<IUserService>();

    public ChatGroup SelectedChatGroup
    {
        get => _selectedChatGroup;
        set
        {
            _selectedChatGroup = value;
            // The header follows the group and becomes null when the group is cleared.
            HeaderTitle = value?.GroupName;
            RaisePropertyChanged(() => SelectedChatGroup);
        }
    }

    public ObservableCollection<Message> Messages { get; } = new();

    public string NewMessage
    {
        get => _newMessage;
        set
        {
            _newMessage = value;
            RaisePropertyChanged(() => NewMessage);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The group is open: its messages are read, so the site menu stops counting them.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        // The handler added here is removed in OnDisappearing, so showing the page again does not
        // add it twice.
        SignalRClient.OnMessageReceived += OnMessageReceived;
        WeakReferenceMessenger.Default.Send(new ValueChangedMessage<ChatGroup>(SelectedChatGroup));
        // Only the first appearance loads; pages already loaded are kept when the page reappears.
        if (_loadedPages == 0)
            LoadMoreChatMessages();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
        SignalRClient.OnMessageReceived -= OnMessageReceived;
        WeakReferenceMessenger.Default.Send(new ValueChangedMessage<ChatGroup>(null));
    }

    /// <summary>
    /// Adds the next page of older messages below the loaded ones; with the first page come the
    /// messages kept in Realm that could not be sent.
    /// </summary>
    public async void LoadMoreChatMessages()
    {
        if (!_hasMoreMessages || SelectedChatGroup == null)
            return;

        // PageNo is one-based: with no pages loaded, page 1 is requested.
        var request = new ChatMessagesRequest { ChatGroupId = SelectedChatGroup.ChatGroupId, PageNo = _loadedPages + 1, PageSize = PageSize };
        // The default preventMultipleCall drops a scroll request while one is in flight;
        // showLoader is evaluated here, before the callback raises _loadedPages, so only the first
        // page shows the loader.
        await CallApi(() => MessagingService.GetChatMessages(request), response =>
        {
            var messages = (List<Message>)response.ProcessedData;
            // A page of 7 ends paging; a last page of exactly 10 leads to one more request that
            // returns none and then ends it.
            _hasMoreMessages = messages.Count == PageSize;
            // The post-increment compares the old count, so only the first successful page merges
            // the Realm messages.
            if (_loadedPages++ == 0)
            {
                // The Realm copies for this group join the first page, and the whole set is sorted
                // by CreatedDate, newest first.
                messages = RealmService.GetRealm().All<MessageDto>().Where(m => m.ChatGroupId == request.ChatGroupId).ToList()
                    .Select(m => m.ToMessage()).Concat(messages).OrderByDescending(m => m.CreatedDate).ToList();
            }

            // Appending at the end keeps older messages below the ones already loaded.
            foreach (var message in messages)
                Insert(Messages.Count, message);
        }, showLoader: _loadedPages == 0);
    }

    private void OnMessageReceived(object sender, Message message)
    {
        // Messages of other groups are ignored; the current group's go to the top as the newest.
        if (message.ChatGroupId == SelectedChatGroup?.ChatGroupId)
            Insert(0, message);
    }

    private void Insert(int index, Message message)
    {
        Messages.Insert(index, message);
        // The UIMessage carries the index the message was inserted at.
        WeakReferenceMessenger.Default.Send(new UIMessage { Action = MessageAction.Add, Index = index, Message = message });
    }

    /// <summary>
    /// Sends a message over the hub; one that cannot be sent (offline, or the hub did not take it) is
    /// kept in Realm and shows its error icon.
    /// </summary>
    private async Task<bool> Send(Message message)
    {
        // With &&, the hub is not tried at all while the network utility reports no connection.
        var sent = App.ServiceProvider.GetRequiredService<INetworkUtility>().IsInternetConnected
                   && await SignalRClient.SendMessage("SendMessage", message);
        // A message already kept offline, as on a failed resend, is not stored a second time.
        if (!sent && !message.MessageContent.IsOffline)
        {
            var dto = new MessageDto
            {
                Id = Guid.NewGuid(),
                ChatGroupId = message.ChatGroupId,
                UserId = message.UserId,
                FullName = message.MessageContent.FullName,
                Message = message.MessageContent.Message,
                CreatedDate = message.CreatedDate
            };
            var realm = RealmService.GetRealm();
            realm.Write(() => realm.Add(dto));
            // OfflineMessageId ties the shown message to its Realm row, which ResendMessage and
            // DeleteMessage look up.
            message.MessageContent.OfflineMessageId = dto.Id;
            message.MessageContent.IsOffline = true;
        }

        return sent;
    }

    public async Task ResendMessage(MessageContent messageContent)
    {
        // The match is by reference, and First throws when the content is not in Messages.
        var message = Messages.First(m => m.MessageContent == messageContent);
        if (!await Send(message))
            return;

        // Only after a successful send is the Realm copy removed and the offline flag cleared.
        RemoveOfflineMessage(messageContent);
        messageContent.IsOffline = false;
    }

    public Task DeleteMessage(MessageContent messageContent)
    {
        // RemoveOfflineMessage skips the delete when Find returns no row.
        RemoveOfflineMessage(messageContent);
        var message = Messages.First(m => m.MessageContent == messageContent);
        var index = Messages.IndexOf(message);
        Messages.RemoveAt(index);
        // The index is taken before removal, so the page removes the same position.
        WeakReferenceMessenger.Default.Send(new UIMessage { Action = MessageAction.Remove, Index = index, Message = message });
        return Task.CompletedTask;
    }

    private static void RemoveOfflineMessage(MessageContent messageContent)
    {
        var realm = RealmService.GetRealm();
        var dto = realm.Find<MessageDto>(messageContent.OfflineMessageId);
        if (dto != null)
            realm.Write(() => realm.Remove(dto));
    }

    #endregion

    #region Commands

    [RelayCommand]
    private async Task SendMessage()
    {
        // Blank or whitespace-only input sends nothing.
        if (string.IsNullOrWhiteSpace(NewMessage))
            return;

        // Needs a signed-in officer and a selected group.
        var user = UserService.GetLoggedInUserInfo();
        var message = new Message
        {
            ChatGroupId = SelectedChatGroup.ChatGroupId,
            UserId = user.UserId,
            CreatedDate = DateTime.UtcNow,
            MessageContent = new MessageContent { FullName = user.FullName, Message = NewMessage.Trim() }
        };
        // The box is cleared and the message shown at the top before sending, so a failed send
        // leaves it in the list marked offline.
        NewMessage = string.Empty;
        Insert(0, message);
        await Send(message);
    }

    /// <summary>
    /// Passes the image content's Image to Launcher.OpenAsync so it opens outside the app.
    /// </summary>
    [RelayCommand]
    private Task OpenFile(ImageContent imageContent) => Launcher.OpenAsync(imageContent.Image);

    #endregion
}
