/*
 * Draws a red border around a label that shows a count, and hides itself unless the count is above
 * zero. Both bindable properties send every change to Update, which recomputes visibility and
 * text. The constructor calls Update once so the defaults hold before any binding.
 */
namespace OfficerReports.Controls;

/// <summary>
/// A count shown over an item: a number, or a dot when BadgeType is Dot. Hidden at zero.
/// </summary>
public class BadgeView : ContentView
{
    public enum BadgeTypeOptions
    {
        Number,
        Dot
    }

    public static readonly BindableProperty BadgeCountProperty =
        BindableProperty.Create(nameof(BadgeCount), typeof(int), typeof(BadgeView), 0, propertyChanged: (b, _, _) => ((BadgeView)b).Update());

    public static readonly BindableProperty BadgeTypeProperty =
        BindableProperty.Create(nameof(BadgeType), typeof(BadgeTypeOptions), typeof(BadgeView), BadgeTypeOptions.Number, propertyChanged: (b, _, _) => ((BadgeView)b).Update());

    private readonly Label _label = new() { TextColor = Colors.White, HorizontalTextAlignment = TextAlignment.Center };

    public BadgeView()
    {
        Content = new Border { BackgroundColor = Colors.Red, Padding = new Thickness(6, 2), Content = _label };
        Update();
    }

    public int BadgeCount { get => (int)GetValue(BadgeCountProperty); set => SetValue(BadgeCountProperty, value); }
    public BadgeTypeOptions BadgeType { get => (BadgeTypeOptions)GetValue(BadgeTypeProperty); set => SetValue(BadgeTypeProperty, value); }

    public string Text => _label.Text;

    private void Update()
    {
        // Negative counts hide the badge too, and Dot mode also needs a count above zero.
        IsVisible = BadgeCount > 0;
        // Dot mode leaves the label empty so only the red shape shows; a count of 3 in Number mode
        // gives "3".
        _label.Text = BadgeType == BadgeTypeOptions.Dot ? string.Empty : BadgeCount.ToString();
    }
}
