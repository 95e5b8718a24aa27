/*
 * End-to-end tests of the app's chat. Each test starts the app against the stub back end with
 * AppDriver and opens a site through SiteTests.OpenSite. Helpers reach a group's page, read the
 * messages shown from each child view's BindingContext, and post as user 2 straight to the back
 * end's HTTP endpoint. Offline sends are made by turning the phone's connectivity off after the
 * group has loaded. The message then waits in the app's Realm until the action sheet behind its
 * error icon answers Resend or Delete.
 */
using CommunityToolkit.Maui.Alerts;
using OfficerReports.ApiClient;
using OfficerReports.Models.Chat;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.Chat;
using OfficerReports.Views;
using OfficerReports.Views.Chat;

namespace OfficerReports.Tests;

public class ChatTests
{
    /// <summary>
    /// Taps the site menu's chat entry and waits for the groups page. The groups load after the
    /// view model appears, so it also waits for ChatGroups to be set.
    /// </summary>
    private static async Task<ChatGroupsViewModel> OpenGroups(AppDriver app, SiteMenuViewModel siteMenu)
    {
        await app.Tap(siteMenu.ChatCommand);
        await app.Page<ChatGroupsView>();
        var groups = await app.ViewModel<ChatGroupsViewModel>();
        await AppDriver.Until(() => groups.ChatGroups != null, "the chat groups");
        return groups;
    }

    /// <summary>
    /// Opens group 1 from the site menu: its view model and the stack of message views the page shows.
    /// </summary>
    private static async Task<(ChatMessageViewModel Chat, StackLayout Stack)> OpenGroup(AppDriver app, SiteMenuViewModel siteMenu)
    {
        var groups = await OpenGroups(app, siteMenu);
        await app.Tap(groups.OpenChatGroupCommand, groups.ChatGroups.Single(g => g.ChatGroupId == 1));
        var chat = await app.ViewModel<ChatMessageViewModel>();
        // The page's only ScrollView wraps the StackLayout of message views; the cast and Single
        // fail if the layout differs.
        var stack = (StackLayout)app.Find<ScrollView>().Single().Content;
        // Waiting until the stack holds one child per message makes sure the views have caught up
        // with the view model, not only its list.
        await AppDriver.Until(() => chat.Messages.Count >= 10 && stack.Children.Count == chat.Messages.Count, "the messages");
        return (chat, stack);
    }

    /// <summary>
    /// Reads the Message each child view is bound to, so the order on screen can be compared with
    /// chat.Messages.
    /// </summary>
    private static List<Message> Shown(StackLayout stack) => stack.Children.Select(c => (Message)((View)c).BindingContext).ToList();

    /// <summary>
    /// Goes to the back end directly, not through the app, so any change on the phone has to come
    /// from the back end.
    /// </summary>
    private static Task PostAsAnna(AppDriver app, string text) =>
        new HttpClient().PostAsync($"{app.ServerUrl}/Chat/PostMessage?userId=2&chatGroupId=1&message={Uri.EscapeDataString(text)}", null);

    /// <summary>
    /// The group is opened while online, so its messages are loaded; connectivity is cut only
    /// before the send, which then takes the offline path.
    /// </summary>
    private static async Task<(ChatMessageViewModel Chat, StackLayout Stack)> SendOffline(AppDriver app, string text)
    {
        var (chat, stack) = await OpenGroup(app, await SiteTests.OpenSite(app));
        app.Phone.Connectivity.Online = false;
        chat.NewMessage = text;
        await app.Tap(chat.SendMessageCommand);
        return (chat, stack);
    }

    /// <summary>
    /// Each message view must hold exactly one ImageButton, its error icon; Single throws
    /// otherwise.
    /// </summary>
    private static ImageButton ErrorIcon(StackLayout stack, int index)
    {
        var icons = new List<ImageButton>();
        Helpers.ViewExtension.FindViews(stack.Children[index], ref icons);
        return icons.Single();
    }

    private static List<MessageDto> Kept() => Helpers.RealmService.GetRealm().All<MessageDto>().ToList();

    [Fact]
    public async Task TheOfficersGroupsAreListedAndKeptForOffline()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);

        var groups = await OpenGroups(app, siteMenu);
        Assert.Equal(new[] { "Main Gate team", "Night shift" }, groups.ChatGroups.Select(g => g.GroupName));

        await app.CurrentPage.Navigation.PopAsync();
        // Reopening offline must still list both groups, so they come from what the app kept on
        // the online visit.
        app.Phone.Connectivity.Online = false;
        groups = await OpenGroups(app, siteMenu);
        Assert.Equal(new[] { "Main Gate team", "Night shift" }, groups.ChatGroups.Select(g => g.GroupName));
    }

    [Fact]
    public async Task AGroupShowsItsLatestMessagesAndOlderOnesOnScrolling()
    {
        await using var app = await AppDriver.Start();
        var (chat, stack) = await OpenGroup(app, await SiteTests.OpenSite(app));

        Assert.Equal("Main Gate team", chat.HeaderTitle);
        // The first load shows ten messages, and index 0 holds the latest.
        Assert.Equal(10, chat.Messages.Count);
        Assert.Equal("Handing over at six", chat.Messages[0].MessageContent.Message);
        Assert.Equal(chat.Messages, Shown(stack));

        var scroll = app.Find<ScrollView>().Single();
        // Scrolling away and back to the top asks for older messages; three more arrive, so the
        // stack grows to 13.
        scroll.SetScrolledPosition(0, 400);
        scroll.SetScrolledPosition(0, 0);
        await AppDriver.Until(() => stack.Children.Count == 13, "the older messages");

        Assert.Equal(chat.Messages, Shown(stack));
        Assert.Equal("The gate at dawn", chat.Messages[^1].MessageContent.Images.Single().ImageMessage);
        Assert.Single(((StackLayout)stack.Children[^1]).Children);
    }

    [Fact]
    public async Task AnotherMembersMessageBumpsTheBadgeWhileClosedAndAppearsAtOnceWhenOpen()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        var signalR = app.Phone.Services.GetRequiredService<ISignalRClient>();
        // Waits for the hub connection first, so the post below is made while the app is
        // listening.
        await AppDriver.Until(() => signalR.IsConnected, "the hub connection");

        await PostAsAnna(app, "Gate opened");
        await AppDriver.Until(() => siteMenu.UnreadMessageCount.UnreadMessagesCount == 1, "the unread badge");
        var options = ((SiteMenuView)app.CurrentPage).FindByName<CollectionView>("MenuList").ItemsSource.Cast<SiteMenuOption>();
        Assert.Equal(1, options.Single(o => o.Name == "Messaging").BadgeCount);

        var (chat, stack) = await OpenGroup(app, siteMenu);
        // Opening the group resets the unread count and shows the new message first.
        Assert.Equal(0, siteMenu.UnreadMessageCount.UnreadMessagesCount);
        Assert.Equal("Gate opened", chat.Messages[0].MessageContent.Message);

        await PostAsAnna(app, "Back in ten");
        await AppDriver.Until(() => Shown(stack)[0].MessageContent.Message == "Back in ten", "the new message");
        // A message that arrives while the group is open is shown at once and leaves the count at
        // zero.
        Assert.Equal(0, siteMenu.UnreadMessageCount.UnreadMessagesCount);

        // A message of only spaces is not sent, so the newest message stays the same.
        chat.NewMessage = "  ";
        await app.Tap(chat.SendMessageCommand);
        Assert.Equal("Back in ten", chat.Messages[0].MessageContent.Message);

        chat.NewMessage = "On my way";
        await app.Tap(chat.SendMessageCommand);
        await AppDriver.Until(() => app.Records("chatMessages").Any(m => (int)m["userId"] == 1 && (string)m["messageContent"]["message"] == "On my way"), "the sent message");
        Assert.Equal("On my way", Shown(stack)[0].MessageContent.Message);
        Assert.False(chat.Messages[0].MessageContent.IsOffline);
    }

    [Fact]
    public async Task AnOfflineMessageIsKeptWithItsErrorIconAndCanBeResent()
    {
        await using var app = await AppDriver.Start();
        var (chat, stack) = await SendOffline(app, "Radio is down");

        // The offline send puts the message first, marked offline with its icon visible, and keeps
        // exactly one message in Realm.
        Assert.True(chat.Messages[0].MessageContent.IsOffline);
        Assert.True(ErrorIcon(stack, 0).IsVisible);
        Assert.Equal("Radio is down", Kept().Single().Message);

        // Two pops lead back past the message and groups pages to the site menu; reopening shows
        // the kept message again with its icon.
        await app.CurrentPage.Navigation.PopAsync();
        await app.CurrentPage.Navigation.PopAsync();
        (chat, stack) = await OpenGroup(app, await app.ViewModel<SiteMenuViewModel>());
        Assert.Equal("Radio is down", chat.Messages[0].MessageContent.Message);
        Assert.True(ErrorIcon(stack, 0).IsVisible);

        app.Phone.Connectivity.Online = true;
        // Counts the toasts shown so far, so that only the toast from the resend is checked.
        var toasts = Toast.Shown.Count;
        app.Phone.ActionSheetAnswer = (_, _) => AppResource.Resend;
        ErrorIcon(stack, 0).SendClicked();

        await AppDriver.Until(() => !chat.Messages[0].MessageContent.IsOffline, "the resent message");
        // The back end gets the message exactly once; afterwards Realm is empty, the icon is
        // hidden and one offline-message toast was shown.
        Assert.Single(app.Records("chatMessages"), m => (string)m["messageContent"]["message"] == "Radio is down");
        Assert.Empty(Kept());
        Assert.False(ErrorIcon(stack, 0).IsVisible);
        Assert.Equal(AppResource.Offline_Chat_Message, Toast.Shown.Skip(toasts).Single());
    }

    [Fact]
    public async Task AnOfflineMessageCanBeDeleted()
    {
        await using var app = await AppDriver.Start();
        var (chat, stack) = await SendOffline(app, "Wrong group");

        app.Phone.ActionSheetAnswer = (_, _) => AppResource.Delete;
        ErrorIcon(stack, 0).SendClicked();

        // Ten children again once the offline message is removed; it is gone from Realm too and
        // never reached the back end.
        await AppDriver.Until(() => stack.Children.Count == 10, "the deleted message");
        Assert.Equal(chat.Messages, Shown(stack));
        Assert.Empty(Kept());
        Assert.DoesNotContain(app.Records("chatMessages"), m => (string)m["messageContent"]["message"] == "Wrong group");
    }
}
