using System.Windows.Input;
using OfficerReports.ViewModels;

namespace OfficerReports.Controls;

/// <summary>
/// The command of a tap that hands on what was tapped: TappedCommand opens or closes the tapped
/// menu option's own list.
/// </summary>
public static class TapGestureRecognizerWithParameter
{
    public static ICommand TappedCommand { get; } = new Command<SiteMenuOption>(option =>
    {
        if (option != null)
            option.IsExpanded = !option.IsExpanded;
    });
}
