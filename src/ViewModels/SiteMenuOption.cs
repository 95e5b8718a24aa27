using System.Collections;
using System.Windows.Input;

namespace OfficerReports.ViewModels;

/// <summary>
/// One entry of the site menu: its text, icon and command, bound to the SiteMenuViewModel.
/// </summary>
public class SiteMenuOption : BindableObject
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SiteMenuOption));
    public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(SiteMenuOption));
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SiteMenuOption));
    /// <summary>
    /// Defaults to shown, so an option never given CustomReports stays visible.
    /// </summary>
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(SiteMenuOption), true);
    public static readonly BindableProperty BadgeCountProperty = BindableProperty.Create(nameof(BadgeCount), typeof(int), typeof(SiteMenuOption), 0);
    public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SiteMenuOption), false);

    /// <summary>
    /// Setting CustomReports overrides IsVisible: at least one item shows the option, while null or
    /// an empty list hides it. Any stops at the first item, so the list is not walked in full.
    /// </summary>
    public static readonly BindableProperty CustomReportsProperty =
        BindableProperty.Create(nameof(CustomReports), typeof(IEnumerable), typeof(SiteMenuOption),
            propertyChanged: (b, _, n) => ((SiteMenuOption)b).IsVisible = (n as IEnumerable)?.Cast<object>().Any() == true);

    /// <summary>
    /// These are plain properties, unlike those below, so a change made after the view has bound
    /// them raises no notice and is not shown.
    /// </summary>
    public string Name { get; set; }
    public string ImageName { get; set; }
    public string FontAwesomeIcon { get; set; }
    public Color FontAwesomeColor { get; set; }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    public int BadgeCount { get => (int)GetValue(BadgeCountProperty); set => SetValue(BadgeCountProperty, value); }

    /// <summary>
    /// Whether the option's own list (the site's custom reports) is open.
    /// </summary>
    public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

    public IEnumerable CustomReports { get => (IEnumerable)GetValue(CustomReportsProperty); set => SetValue(CustomReportsProperty, value); }
}
