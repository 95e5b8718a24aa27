/*
 * Base for popups that show a header with a title and a close button above a swappable content
 * area. Callers set Title and InternalContent. The label follows Title through a binding, and the
 * InternalContent change callback refills the content host. The popup becomes its own
 * BindingContext only after its layout is built.
 */
using CommunityToolkit.Maui.Views;

namespace OfficerReports.Views.Base;

/// <summary>
/// A popup with a title above its InternalContent; it binds to itself.
/// </summary>
public class PopupPageBase : Popup
{
    /// <summary>
    /// Each new value replaces the content of the host under the header, and null empties it.
    /// </summary>
    public static readonly BindableProperty InternalContentProperty =
        BindableProperty.Create(nameof(InternalContent), typeof(View), typeof(PopupPageBase),
            propertyChanged: (b, _, n) => ((PopupPageBase)b)._contentHost.Content = n as View);

    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PopupPageBase));

    private readonly ContentView _contentHost = new();

    public PopupPageBase()
    {
        var title = new Label { StyleClass = new List<string> { "LatoBold_18", "Primary" } };
        // The popup is given as the binding source, so the label follows Title whatever
        // BindingContext is set later.
        title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
        var close = new Button { Text = "X", Command = new Command(() => Close()) };

        var header = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            Children = { title, close }
        };
        Grid.SetColumn(close, 1);

        Content = new StackLayout { Padding = new Thickness(20), Children = { header, _contentHost } };
        BindingContext = this;
    }

    public View InternalContent
    {
        get => (View)GetValue(InternalContentProperty);
        set => SetValue(InternalContentProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    /// <summary>
    /// Both accessors go to HeightRequest, so reading gives the height that was asked for, not the
    /// laid-out one.
    /// </summary>
    public new double Height
    {
        get => HeightRequest;
        set => HeightRequest = value;
    }
}
