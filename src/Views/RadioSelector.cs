namespace OfficerReports.Views;

/// <summary>
/// A yes / no / not applicable answer; None is no answer yet.
/// </summary>
public enum RadioSelector
{
    None,
    True,
    False,
    NA
}
