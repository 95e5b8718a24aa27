/*
 * Lists the signed-in officer's chat groups through the messaging service and pushes a message
 * page for the group the officer chooses.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Interfaces;
using OfficerReports.Models.Chat;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Chat;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.Chat;

namespace OfficerReports.ViewModels.Chat;

/// <summary>
/// The chat groups the officer is a member of; choosing one opens its messages.
/// </summary>
public partial class ChatGroupsViewModel : ViewModelBase
{
    private readonly IMessagingService _messagingService;
    private readonly IUserService _userService;
    private readonly IPlatformServices _platformServices;
    private ObservableCollection<ChatGroup> _chatGroups;

    public ChatGroupsViewModel(IMessagingService messagingService, IUserService userService, IPlatformServices platformServices)
    {
        _messagingService = messagingService;
        _userService = userService;
        _platformServices = platformServices;
    }

    public ObservableCollection<ChatGroup> ChatGroups
    {
        get => _chatGroups;
        set
        {
            _chatGroups = value;
            RaisePropertyChanged(() => ChatGroups);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Messaging;
        // A signed-in officer is needed here, since GetLoggedInUserInfo returns null when there is
        // none.
        var request = new ChatGroupsRequest { UserId = _userService.GetLoggedInUserInfo().UserId };
        // CallApi is not awaited, so initialization returns at once and ChatGroups is set when the
        // groups arrive; ProcessedData must be a List of ChatGroup.
        _ = CallApi(() => _messagingService.GetChatGroups(request),
            response => ChatGroups = new ObservableCollection<ChatGroup>((List<ChatGroup>)response.ProcessedData));
        return base.InitializeAsync(query);
    }

    /// <summary>
    /// The page is built directly with the group and two of the injected services, then pushed.
    /// </summary>
    [RelayCommand]
    private Task OpenChatGroup(ChatGroup chatGroup) =>
        NavigationService.PushAsync(new ChatMessageView(chatGroup, _platformServices, _messagingService));
}
