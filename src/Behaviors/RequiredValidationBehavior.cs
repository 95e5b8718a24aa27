/*
 * Marks an entry invalid when its text is null, empty or whitespace. Once the user has interacted,
 * it stores a message under RequiredValidationBehavior in Errors; otherwise it removes that entry.
 */
using OfficerReports.Resources.Strings;

namespace OfficerReports.Behaviors;

public class RequiredValidationBehavior : EntryValidationBehavior
{
    protected override void Validate(object sender)
    {
        var inputView = (InputView)sender;
        IsValid = !string.IsNullOrWhiteSpace(inputView.Text);
        if (!IsValid && Interacted) {
            // An empty message on a failing, interacted field throws instead of recording an
            // error.
            if (ValidationMessage == string.Empty)
                throw new ArgumentNullException(nameof(ValidationMessage) + " is required");

            var message = ValidationMessage;
            if (message.Contains("{0}")) {
                // For a message such as "{0} is required", the Title is used first, then the
                // Placeholder, then the resource fallback when both are blank.
                var entity = AppResource.Value;
                entity = !string.IsNullOrWhiteSpace(BindableObject.Title) ? BindableObject.Title :
                    !string.IsNullOrWhiteSpace(BindableObject.Placeholder) ? BindableObject.Placeholder : entity;
                message = string.Format(message, entity);
            }

            BindableObject.Errors[nameof(RequiredValidationBehavior)] = message;
            BindableObject.Errors = new Dictionary<string, string>(BindableObject.Errors);
        } else {
            BindableObject.Errors.Remove(nameof(RequiredValidationBehavior));
            BindableObject.Errors = new Dictionary<string, string>(BindableObject.Errors);
        }
    }
}
