/*
 * A Border whose tap gesture is bound to its own Command and CommandParameter, so later changes to
 * either reach the recognizer. Tap follows the same path from code and checks CanExecute first.
 * Content takes CardViewPaddingStyle when it is assigned.
 */
using System.Windows.Input;

namespace OfficerReports.Controls;

/// <summary>
/// A bordered card; tapping it runs Command with CommandParameter.
/// </summary>
public class CardView : Border
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CardView));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CardView));

    /// <summary>
    /// Each change of this property is copied into the border's BackgroundColor.
    /// </summary>
    public static readonly BindableProperty CardBackgroundColorProperty =
        BindableProperty.Create(nameof(CardBackgroundColor), typeof(Color), typeof(CardView), Colors.White,
            propertyChanged: (b, _, n) => ((CardView)b).BackgroundColor = (Color)n);

    public CardView()
    {
        Padding = new Thickness(15);
        var tap = new TapGestureRecognizer();
        // The binding source is the card itself, not its BindingContext, so an inherited context
        // cannot redirect the command.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(CommandParameter), source: this));
        GestureRecognizers.Add(tap);
    }

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public Color CardBackgroundColor { get => (Color)GetValue(CardBackgroundColorProperty); set => SetValue(CardBackgroundColorProperty, value); }

    /// <summary>
    /// The style of the card's content, spacing it from the card's edge.
    /// </summary>
    public Style CardViewPaddingStyle { get; set; }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // The style is applied only when Content changes, so CardViewPaddingStyle must be set
        // before Content to take effect.
        if (propertyName == ContentProperty.PropertyName && Content is View content && CardViewPaddingStyle != null)
            content.Style = CardViewPaddingStyle;
    }

    /// <summary>
    /// Runs the card's command, as a tap does.
    /// </summary>
    public void Tap()
    {
        // A null command, or one whose CanExecute returns false, does nothing.
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}
