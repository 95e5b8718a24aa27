/*
 * Lays out an icon, a title and a BadgeView in a three-column grid, with the middle column taking
 * the spare width. Title, Icon and BadgeCount are bindable and copy each change into the matching
 * child, while BadgeType and Badge reach the BadgeView directly.
 */
using System.Windows.Input;

namespace OfficerReports.Controls;

/// <summary>
/// A menu row: icon, title and an optional badge; tapping it runs Command.
/// </summary>
public class ListItem : CardView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(ListItem), propertyChanged: (b, _, n) => ((ListItem)b)._title.Text = n as string);

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(ListItem), propertyChanged: (b, _, n) => ((ListItem)b)._icon.Source = n as string);

    /// <summary>
    /// Defaults to 0 and is copied to the badge only when it changes.
    /// </summary>
    public static readonly BindableProperty BadgeCountProperty =
        BindableProperty.Create(nameof(BadgeCount), typeof(int), typeof(ListItem), 0, propertyChanged: (b, _, n) => ((ListItem)b)._badge.BadgeCount = (int)n);

    private readonly Label _title = new() { VerticalOptions = LayoutOptions.Center, StyleClass = new List<string> { "LatoSemiBold_16", "Primary" } };
    private readonly Image _icon = new() { WidthRequest = 30, HeightRequest = 30 };
    private readonly BadgeView _badge = new();

    public ListItem()
    {
        var layout = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            ColumnSpacing = 10,
            Children = { _icon, _title, _badge }
        };
        // The icon keeps the default column 0.
        Grid.SetColumn(_title, 1);
        Grid.SetColumn(_badge, 2);
        Content = layout;
    }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public int BadgeCount { get => (int)GetValue(BadgeCountProperty); set => SetValue(BadgeCountProperty, value); }

    /// <summary>
    /// A plain property passing straight through to the badge, so it can be set but not bound.
    /// </summary>
    public BadgeView.BadgeTypeOptions BadgeType
    {
        get => _badge.BadgeType;
        set => _badge.BadgeType = value;
    }

    /// <summary>
    /// Gives callers the BadgeView itself for settings not exposed here.
    /// </summary>
    public BadgeView Badge => _badge;
}
