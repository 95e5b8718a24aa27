namespace OfficerReports.Behaviors;

public class UrlValidationBehavior : RegexValidationBehavior
{
    /// <summary>
    /// The whole text is one address with an http or https scheme; letter case is ignored by the
    /// base match.
    /// </summary>
    public override string RegexString => "^((http|https)://)(www.)?[a-zA-Z0-9@:%._\\+~#?&//=]{2,256}\\.[a-z]{2,6}\\b([-a-zA-Z0-9@:%._\\+~#?&//=]*)$";
}
