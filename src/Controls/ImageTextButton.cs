/*
 * A Button whose Icon and BgColor properties forward each change to the built-in ImageSource and
 * BackgroundColor.
 */
namespace OfficerReports.Controls;

/// <summary>
/// A button with an icon beside its text on a coloured background.
/// </summary>
public class ImageTextButton : Button
{
    /// <summary>
    /// A string value is turned into an image source through ImageSource's conversion from string.
    /// </summary>
    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(ImageTextButton),
            propertyChanged: (b, _, n) => ((ImageTextButton)b).ImageSource = n as string);

    /// <summary>
    /// With no default, BackgroundColor stays as styled until BgColor is set.
    /// </summary>
    public static readonly BindableProperty BgColorProperty =
        BindableProperty.Create(nameof(BgColor), typeof(Color), typeof(ImageTextButton),
            propertyChanged: (b, _, n) => ((ImageTextButton)b).BackgroundColor = n as Color);

    public string Icon { get => (string)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    public Color BgColor { get => (Color)GetValue(BgColorProperty); set => SetValue(BgColorProperty, value); }
}
