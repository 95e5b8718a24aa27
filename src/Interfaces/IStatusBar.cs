namespace OfficerReports.Interfaces;

/// <summary>
/// A platform hook that returns the status bar height as an int.
/// </summary>
public interface IStatusBar
{
    public int GetStatusBarHeight();
}
