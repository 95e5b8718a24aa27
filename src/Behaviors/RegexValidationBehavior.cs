/*
 * Matches non-empty entry text against RegexString, ignoring case. It stores or removes
 * ValidationMessage in Errors under the runtime type's name, so UrlValidationBehavior gets its own
 * key.
 */
using System.Text.RegularExpressions;

namespace OfficerReports.Behaviors;

public class RegexValidationBehavior : EntryValidationBehavior
{
    public virtual string RegexString { get; set; }

    protected override void Validate(object sender)
    {
        var inputView = (InputView)sender;
        // Null or empty text counts as valid.
        if (string.IsNullOrEmpty(inputView.Text)) {
            IsValid = true;
        } else {
            // A match that runs past 250 ms throws RegexMatchTimeoutException, and nothing here
            // catches it.
            IsValid = Regex.IsMatch(inputView.Text, RegexString, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        var currentType = GetType();
        if (!IsValid && Interacted) {
            if (ValidationMessage == string.Empty)
                throw new ArgumentNullException(nameof(ValidationMessage) + " is required for " + nameof(RegexValidationBehavior));

            BindableObject.Errors[currentType.Name] = ValidationMessage;
            BindableObject.Errors = new Dictionary<string, string>(BindableObject.Errors);
        } else {
            BindableObject.Errors.Remove(currentType.Name);
            BindableObject.Errors = new Dictionary<string, string>(BindableObject.Errors);
        }
    }
}
