/*
 * Builds a titled input whose inner field BuildField recreates to suit EntryType: an Editor, a
 * plain, password, email or numeric MAUI Entry, or a read-only Entry that passes focus to a hidden
 * Picker or DatePicker. Text runs both ways: a change to Text is written into the field, and the
 * field's TextChanged writes typed text back, while the pickers set SelectedItem or Text.
 * BuildField runs once in the constructor with EntryType.Text and again on every EntryType change,
 * re-attaching the behaviors to the new field. Every non-empty value in Errors is listed under the
 * field.
 */
using System.Collections;
using OfficerReports.Behaviors;
using OfficerReports.Constants;

namespace OfficerReports.Controls;

public enum EntryType
{
    Text,
    Password,
    Email,
    Numeric,
    TextEditor,
    ListPicker,
    Date
}

/// <summary>
/// A titled input field with its validation errors shown under it. Pickers and dates are shown in
/// a read-only field that opens the picker when tapped.
/// </summary>
public class Entry : ContentView
{
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(Entry), propertyChanged: (b, _, _) => ((Entry)b).UpdateTitle());

    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(Entry), propertyChanged: (b, _, n) => ((Entry)b).EntryField.Placeholder = n as string);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(Entry), null, BindingMode.TwoWay,
            propertyChanged: (b, _, n) => ((Entry)b).EntryField.Text = n as string);

    /// <summary>
    /// Defaults to Text, which the constructor builds before XAML assigns a type, so a page that
    /// sets another EntryType gets a second BuildField and a new inner field; setting Text again
    /// changes nothing.
    /// </summary>
    public static readonly BindableProperty EntryTypeProperty =
        BindableProperty.Create(nameof(EntryType), typeof(EntryType), typeof(Entry), EntryType.Text, propertyChanged: (b, _, _) => ((Entry)b).BuildField());

    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Entry), propertyChanged: (b, _, _) => ((Entry)b).UpdatePicker());

    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Entry), null, BindingMode.TwoWay,
            propertyChanged: (b, _, _) => ((Entry)b).OnSelectedItemChanged());

    /// <summary>
    /// A property name that DisplayText reads by reflection and that also serves as the picker's
    /// binding path; it has no change callback, so it takes effect only at the next UpdatePicker or
    /// selection.
    /// </summary>
    public static readonly BindableProperty ItemDisplayBindingProperty =
        BindableProperty.Create(nameof(ItemDisplayBinding), typeof(string), typeof(Entry));

    public static readonly BindableProperty ReturnTypeProperty =
        BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(Entry), ReturnType.Default,
            propertyChanged: (b, _, n) => { if (((Entry)b).EntryField is Microsoft.Maui.Controls.Entry e) e.ReturnType = (ReturnType)n; });

    /// <summary>
    /// Only assigning a dictionary refreshes the label; changing entries of the current dictionary
    /// does not call UpdateErrors.
    /// </summary>
    public static readonly BindableProperty ErrorsProperty =
        BindableProperty.Create(nameof(Errors), typeof(Dictionary<string, string>), typeof(Entry), null,
            propertyChanged: (b, _, _) => ((Entry)b).UpdateErrors());

    private readonly Label _titleLabel = new() { StyleClass = new List<string> { "LatoBold_15", "Primary" }, IsVisible = false };
    private readonly Label _errorLabel = new() { TextColor = Colors.Red, IsVisible = false };
    private readonly StackLayout _layout = new() { Spacing = 5 };
    private Picker _picker;
    private DatePicker _datePicker;

    public Entry()
    {
        Errors = new Dictionary<string, string>();
        ((System.Collections.Specialized.INotifyCollectionChanged)Behaviors).CollectionChanged += (_, e) =>
        {
            // NewItems is null for removals and resets, hence the empty fallback; each added
            // behavior gets the control's current BindingContext.
            foreach (var behavior in e.NewItems?.OfType<Behavior>() ?? Enumerable.Empty<Behavior>())
                behavior.BindingContext = BindingContext;
        };
        BuildField();
        Content = _layout;
    }

    public InputView EntryField { get; private set; }

    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public EntryType EntryType { get => (EntryType)GetValue(EntryTypeProperty); set => SetValue(EntryTypeProperty, value); }
    public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public string ItemDisplayBinding { get => (string)GetValue(ItemDisplayBindingProperty); set => SetValue(ItemDisplayBindingProperty, value); }
    public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }

    /// <summary>
    /// The validation messages shown under the field, one per behavior.
    /// </summary>
    public Dictionary<string, string> Errors { get => (Dictionary<string, string>)GetValue(ErrorsProperty); set => SetValue(ErrorsProperty, value); }

    public InputView GetEntryField() => EntryField;

    /// <summary>
    /// Runs every validation behavior of the field and shows its errors.
    /// </summary>
    public void ForceValidate()
    {
        foreach (var behavior in Behaviors)
        {
            if (behavior is ValidationBehavior<Entry> validationBehavior)
                validationBehavior.ForceValidate();
            else if (behavior is DateCompareValidationBehavior dateCompareBehavior)
                dateCompareBehavior.ForceValidate();
        }
    }

    /// <summary>
    /// Resets only ValidationBehavior&lt;Entry&gt; instances; a DateCompareValidationBehavior is
    /// left as it is.
    /// </summary>
    public void ResetValidation()
    {
        foreach (var behavior in Behaviors.OfType<ValidationBehavior<Entry>>())
            behavior.Reset();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var behavior in Behaviors)
            behavior.BindingContext = BindingContext;
    }

    private void BuildField()
    {
        var oldField = EntryField;
        // For example Email gives an Entry with the email keyboard; the default arm covers Text
        // and is the only one that copies ReturnType.
        EntryField = EntryType switch
        {
            EntryType.TextEditor => new Editor { AutoSize = EditorAutoSizeOption.TextChanges, HeightRequest = 100 },
            EntryType.ListPicker or EntryType.Date => new Microsoft.Maui.Controls.Entry { IsReadOnly = true },
            EntryType.Password => new Microsoft.Maui.Controls.Entry { IsPassword = true },
            EntryType.Email => new Microsoft.Maui.Controls.Entry { Keyboard = Keyboard.Email },
            EntryType.Numeric => new Microsoft.Maui.Controls.Entry { Keyboard = Keyboard.Numeric },
            _ => new Microsoft.Maui.Controls.Entry { ReturnType = ReturnType }
        };
        EntryField.Placeholder = Placeholder;
        EntryField.Text = Text;
        // Keeps Text in step with typing; for the read-only picker fields it follows the text the
        // pickers set instead.
        EntryField.TextChanged += (_, e) => Text = e.NewTextValue;

        if (oldField != null)
            MoveHandlers(oldField, EntryField);

        // Cleared so that switching away from a picker type leaves no stale picker for
        // UpdatePicker or the layout.
        _picker = null;
        _datePicker = null;
        if (EntryType == EntryType.ListPicker)
        {
            _picker = new Picker { IsVisible = false };
            // The chosen item goes to SelectedItem, whose callback then fills Text through
            // DisplayText.
            _picker.SelectedIndexChanged += (_, _) => SelectedItem = _picker.SelectedItem;
            // Focusing the read-only field focuses the hidden picker, which is how the list opens
            // on a tap.
            EntryField.Focused += (_, _) => _picker.Focus();
            UpdatePicker();
        }
        else if (EntryType == EntryType.Date)
        {
            _datePicker = new DatePicker { IsVisible = false, Format = AppConstants.DateFormat };
            // Uses the same AppConstants.DateFormat as the picker, and a null date clears Text.
            _datePicker.DateSelected += (_, e) => Text = e.NewDate?.ToString(AppConstants.DateFormat);
            EntryField.Focused += (_, _) => _datePicker.Focus();
        }

        _layout.Children.Clear();
        _layout.Children.Add(_titleLabel);
        _layout.Children.Add(EntryField);
        if (_picker != null)
            _layout.Children.Add(_picker);
        if (_datePicker != null)
            _layout.Children.Add(_datePicker);
        _layout.Children.Add(_errorLabel);
    }

    /// <summary>
    /// Behaviors attach to the field before the XAML sets EntryType; their handlers follow the field.
    /// </summary>
    private void MoveHandlers(InputView oldField, InputView newField)
    {
        // ToList takes a snapshot because the loop changes Behaviors. Removing and re-adding each
        // behavior detaches it and attaches it again, now against the new EntryField, and the
        // re-add fires the constructor's handler, which gives it the BindingContext. The order
        // survives: [A, B] becomes [B, A] after the first pass and [A, B] again after the second.
        foreach (var behavior in Behaviors.ToList())
        {
            Behaviors.Remove(behavior);
            Behaviors.Add(behavior);
        }
    }

    private void UpdateTitle()
    {
        _titleLabel.Text = Title;
        _titleLabel.IsVisible = !string.IsNullOrEmpty(Title);
    }

    /// <summary>
    /// Returns early unless a picker exists, then applies the list and the display path and
    /// re-applies SelectedItem against the new list.
    /// </summary>
    private void UpdatePicker()
    {
        if (_picker == null)
            return;
        _picker.ItemsSource = ItemsSource;
        if (!string.IsNullOrEmpty(ItemDisplayBinding))
            _picker.ItemDisplayBinding = new Binding(ItemDisplayBinding);
        OnSelectedItemChanged();
    }

    private void OnSelectedItemChanged()
    {
        // The Equals check stops a selection that came from the picker from being written back to
        // it.
        if (_picker != null && !Equals(_picker.SelectedItem, SelectedItem))
            _picker.SelectedItem = SelectedItem;
        if (EntryType == EntryType.ListPicker)
            Text = DisplayText(SelectedItem);
    }

    /// <summary>
    /// Null gives null, an empty ItemDisplayBinding gives ToString, and otherwise the named public
    /// property is read. For example, with ItemDisplayBinding "Name" and an item whose Name is
    /// "Gate", the result is "Gate"; a missing property gives null.
    /// </summary>
    private string DisplayText(object item)
    {
        if (item == null)
            return null;
        if (string.IsNullOrEmpty(ItemDisplayBinding))
            return item.ToString();
        return item.GetType().GetProperty(ItemDisplayBinding)?.GetValue(item)?.ToString();
    }

    private void UpdateErrors()
    {
        // Null or empty messages are dropped, so {A: "", B: "Required"} shows one line and a null
        // Errors shows nothing.
        var errors = Errors?.Values.Where(e => !string.IsNullOrEmpty(e)).ToList() ?? new List<string>();
        _errorLabel.Text = string.Join(Environment.NewLine, errors);
        _errorLabel.IsVisible = errors.Count > 0;
    }
}
