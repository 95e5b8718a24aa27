using CommunityToolkit.Mvvm.ComponentModel;

namespace OfficerReports.ViewModels;

/// <summary>
/// The number of chat messages the officer has not read, shown on the site menu's messaging item.
/// </summary>
public class UnreadMessageCount : ObservableObject
{
    private int _unreadMessagesCount;

    public int UnreadMessagesCount
    {
        get => _unreadMessagesCount;
        set => SetProperty(ref _unreadMessagesCount, value);
    }
}
