/*
 * Shows a round red SOS button above a hint label, and pressing the button runs whatever command
 * is set or bound on the control's Command.
 */
using System.Windows.Input;
using OfficerReports.Resources.Strings;

namespace OfficerReports.Controls;

/// <summary>
/// The SOS button: pressing it runs Command.
/// </summary>
public class SosControl : ContentView
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SosControl));

    public SosControl()
    {
        // A corner radius of 40 on an 80 by 80 button makes it a circle.
        var button = new Button { Text = AppResource.Sos, BackgroundColor = Colors.Red, TextColor = Colors.White, CornerRadius = 40, HeightRequest = 80, WidthRequest = 80 };
        // source: this reads Command from the control itself rather than from its BindingContext.
        button.SetBinding(Button.CommandProperty, new Binding(nameof(Command), source: this));
        Content = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Children = { button, new Label { Text = AppResource.Hold_To_Send_Alert, TextColor = Colors.White, HorizontalTextAlignment = TextAlignment.Center } }
        };
    }

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
}
