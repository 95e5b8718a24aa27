/*
 * Checks a date typed into a custom Entry against another date and records the result in the
 * entry's Errors dictionary. DateCompareValidationBehavior listens to the inner field's
 * TextChanged event and parses both dates with the app's date format. It then adds or removes its
 * own error key, and ForceValidate runs the same check on demand. EntryValidationBehavior passes
 * validation to a shared ValidationBehavior base, both when the text changes and when the field
 * loses focus.
 */
using OfficerReports.Constants;
using OfficerReports.Controls;
using Entry = OfficerReports.Controls.Entry;

namespace OfficerReports.Behaviors;

public class DateCompareValidationBehavior : Behavior<Entry>
{
    public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(DateCompareValidationBehavior), false, BindingMode.TwoWay);

    public static readonly BindableProperty ValidationMessageProperty = BindableProperty.Create(nameof(ValidationMessage), typeof(string), typeof(DateCompareValidationBehavior), string.Empty, BindingMode.OneWay);

    public static readonly BindableProperty CompareToDateProperty = BindableProperty.Create(nameof(CompareToDate), typeof(string), typeof(DateCompareValidationBehavior), string.Empty, BindingMode.OneWay);

    /// <summary>
    /// Set when the behavior is attached and used by Validate and ForceValidate, so neither can run
    /// before attachment.
    /// </summary>
    private OfficerReports.Controls.Entry _entry;

    public bool IsValid
    {
        get => (bool)(GetValue(IsValidProperty));
        set => SetValue(IsValidProperty, value);
    }

    public string ValidationMessage
    {
        get => (string)GetValue(ValidationMessageProperty);
        set => SetValue(ValidationMessageProperty, value);
    }

    public string CompareToDate
    {
        get => (string)(GetValue(CompareToDateProperty));
        set => SetValue(CompareToDateProperty, value);
    }


    protected override void OnAttachedTo(Entry bindable)
    {
        _entry = bindable;
        bindable.GetEntryField().TextChanged += HandleTextChanged;
    }

    protected override void OnDetachingFrom(Entry bindable)
    {
        bindable.GetEntryField().TextChanged -= HandleTextChanged;
    }

    void HandleTextChanged(object sender, TextChangedEventArgs e)
    {
        Validate(sender);
    }

    protected void Validate(object sender)
    {
        var view = (InputView)sender;

        try
        {
            // An empty input or an empty comparison date counts as valid, so an unset field shows
            // no error.
            if (string.IsNullOrEmpty(view.Text) || string.IsNullOrEmpty(CompareToDate))
            {
                IsValid = true;
            }
            else
            {
                // Both strings must match AppConstants.DateFormat exactly. A parse failure lands
                // in the catch and marks the input invalid.
                var compareToDate = DateTime.ParseExact(CompareToDate, AppConstants.DateFormat, null);
                var inputDate = DateTime.ParseExact(view.Text, AppConstants.DateFormat, null);
                // Equal dates pass. An input earlier than the comparison date fails.
                IsValid = inputDate >= compareToDate;
            }
        }
        catch (Exception)
        {
            IsValid = false;
        }

        if (!IsValid)
        {
            // A fixed key keeps this behavior's error separate from others so the removal below
            // affects only its own entry. An empty ValidationMessage makes this branch throw.
            _entry.Errors["DateCompareValidationBehavior"] = ValidationMessage != string.Empty ? ValidationMessage : throw new ArgumentNullException("ValidationMessage is required for DateCompareValidationBehavior");

            // Assigning a fresh copy sets the Errors property itself, rather than only changing
            // its contents.
            _entry.Errors = new Dictionary<string, string>(_entry.Errors);
        }
        else
        {
            _entry.Errors.Remove("DateCompareValidationBehavior");
            _entry.Errors = new Dictionary<string, string>(_entry.Errors);
        }
    }

    public void ForceValidate()
    {
        // Passes the inner field, the same object that TextChanged sends as sender.
        Validate(_entry.GetEntryField());
    }
}

public abstract class EntryValidationBehavior : ValidationBehavior<Entry>
{
    protected override void OnAttachedTo(Entry bindable)
    {
        base.OnAttachedTo(bindable);
        BindableObject.GetEntryField().Unfocused += HandleFocusChanged;
        BindableObject.GetEntryField().TextChanged += HandleTextChanged;
    }

    protected override void OnDetachingFrom(Entry bindable)
    {
        base.OnDetachingFrom(bindable);
        BindableObject.GetEntryField().Unfocused -= HandleFocusChanged;
        BindableObject.GetEntryField().TextChanged -= HandleTextChanged;
    }

    void HandleTextChanged(object sender, TextChangedEventArgs e)
    {
        // A read-only field that receives text is marked as interacted, because the user cannot
        // edit it directly.
        if (BindableObject.EntryField.IsReadOnly && !string.IsNullOrEmpty(BindableObject.Text))
            Interacted = true;
        
        Validate(sender);
    }

    void HandleFocusChanged(object sender, FocusEventArgs e)
    {
        Interacted = true;
        Validate(sender);
    }

    protected override object View => BindableObject.GetEntryField();
}
