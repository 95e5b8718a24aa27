/*
 * Builds a scrolling form page: a host for FormContent followed by Clear and Submit buttons, all
 * set as the inherited InternalContent. Form pages therefore supply FormContent; setting
 * InternalContent instead would replace both the host and the buttons.
 */
using OfficerReports.Resources.Strings;

namespace OfficerReports.Views.Base;

/// <summary>
/// A form: its FormContent above Clear and Submit buttons bound to the view model's ClearCommand
/// and SubmitCommand.
/// </summary>
public class FormPageBase : ContentPageBase
{
    public static readonly BindableProperty FormContentProperty =
        BindableProperty.Create(nameof(FormContent), typeof(View), typeof(FormPageBase),
            propertyChanged: (b, _, n) => ((FormPageBase)b)._formHost.Content = n as View);

    private readonly ContentView _formHost = new();

    public FormPageBase()
    {
        var clear = new Button { Text = AppResource.Clear };
        // Bound by name to the BindingContext, so the view model must expose ClearCommand and
        // SubmitCommand for the buttons to act.
        clear.SetBinding(Button.CommandProperty, "ClearCommand");
        var submit = new Button { Text = AppResource.Submit };
        submit.SetBinding(Button.CommandProperty, "SubmitCommand");

        var buttons = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            ColumnSpacing = 10,
            Children = { clear, submit }
        };
        Grid.SetColumn(submit, 1);

        // Because FormContent sits inside InternalContent, ContentPageBase's validation finds the
        // form's entries.
        InternalContent = new ScrollView
        {
            Content = new StackLayout { Padding = new Thickness(20), Spacing = 20, Children = { _formHost, buttons } }
        };
    }

    public View FormContent
    {
        get => (View)GetValue(FormContentProperty);
        set => SetValue(FormContentProperty, value);
    }
}
