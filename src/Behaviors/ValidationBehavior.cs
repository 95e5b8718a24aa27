/*
 * Base for validators that hold a bindable IsValid and ValidationMessage, keep the object they
 * attach to, and can be run on demand. Interacted decides whether a failure is shown as an error.
 */
namespace OfficerReports.Behaviors;

public abstract class ValidationBehavior<T> : Behavior<T> where T : BindableObject
{
    public static readonly BindableProperty IsValidProperty =
      BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidationBehavior<T>), false, BindingMode.TwoWay);

    public static readonly BindableProperty ValidationMessageProperty =
        BindableProperty.Create(nameof(ValidationMessage), typeof(string), typeof(ValidationBehavior<T>), string.Empty, BindingMode.OneWay);

    protected abstract void Validate(object sender);

    protected abstract object View { get; }

    protected T BindableObject { get; private set; }

    /// <summary>
    /// Set by ForceValidate and cleared by Reset; while false, the shown subclasses remove their
    /// error entry.
    /// </summary>
    protected bool Interacted { get; set; }

    public bool IsValid
    {
        get => (bool)GetValue(IsValidProperty);
        set => SetValue(IsValidProperty, value);
    }

    public string ValidationMessage
    {
        get => (string)GetValue(ValidationMessageProperty);
        set => SetValue(ValidationMessageProperty, value);
    }

    protected override void OnAttachedTo(T bindable) {
        base.OnAttachedTo(bindable);
        // Validate reads BindableObject, so it works only after attachment.
        BindableObject = bindable;
        
    }

    public virtual bool ForceValidate()
    {
        Interacted = true;
        Validate(View);
        return IsValid;
    }

    public virtual void Reset() {
        Interacted = false;
        // Recomputes IsValid while removing any shown error.
        Validate(View);
    }
}
