using CommunityToolkit.Mvvm.ComponentModel;

namespace OfficerReports.Services.Dialog;

/// <summary>
/// What the banner at the top of every page shows; empty Message hides it.
/// </summary>
public class TopNotificationBanner : ObservableObject
{
    public static TopNotificationBanner Current { get; } = new();

    private string _message;
    private TopNotificationBannerType _type;

    public string Message
    {
        get => _message;
        set
        {
            SetProperty(ref _message, value);
            OnPropertyChanged(nameof(IsVisible));
        }
    }

    public TopNotificationBannerType Type
    {
        get => _type;
        set => SetProperty(ref _type, value);
    }

    public bool IsVisible => !string.IsNullOrEmpty(Message);
}
