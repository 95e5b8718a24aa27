/*
 * Checks that an entry's text parses as a float, with empty text counting as valid. It stores or
 * clears an error under the key NumberValidationBehavior in the bound object's Errors, and records
 * the error only after the user has interacted.
 */
using OfficerReports.Resources.Strings;

namespace OfficerReports.Behaviors;

public class NumberValidationBehavior : EntryValidationBehavior
{
    protected override void Validate(object sender)
    {
        var inputView = (InputView)sender;
        try {
            if (!string.IsNullOrEmpty(inputView.Text)) {
                // Only parse success matters: under the current culture "12.5" passes, while "abc"
                // throws and is marked invalid by the catch.
                float.Parse(inputView.Text);
                IsValid = true;
            } else {
                IsValid = true;
            }
        } catch (Exception) {
            IsValid = false;
        }

        if (!IsValid && Interacted) {
            if (ValidationMessage == string.Empty)
                throw new ArgumentNullException(nameof(ValidationMessage) + " is required");

            var message = ValidationMessage;
            if (message.Contains("{0}")) {
                var entity = AppResource.Value;
                entity = !string.IsNullOrWhiteSpace(BindableObject.Title) ? BindableObject.Title :
                    !string.IsNullOrWhiteSpace(BindableObject.Placeholder) ? BindableObject.Placeholder  : entity;
                message = string.Format(message, entity);
            }

            BindableObject.Errors[nameof(NumberValidationBehavior)] = message;
            // Assigning a fresh copy gives the property a new reference instead of the same
            // mutated dictionary.
            BindableObject.Errors = new Dictionary<string, string>(BindableObject.Errors);
        } else {
            BindableObject.Errors.Remove(nameof(NumberValidationBehavior));
            BindableObject.Errors = new Dictionary<string, string>(BindableObject.Errors);
        }
    }
}
