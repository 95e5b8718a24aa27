namespace OfficerReports.Interfaces;

/// <summary>
/// What the phone's platform shows for the app outside its pages.
/// </summary>
public interface IPlatformServices
{
    /// <summary>
    /// A short notice shown over the page for a moment.
    /// </summary>
    void ShowToast(string message);
}
