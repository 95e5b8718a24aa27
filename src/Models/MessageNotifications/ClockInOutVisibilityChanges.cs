namespace OfficerReports.Models.MessageNotifications;

/// <summary>
/// Sent when the clock in/out buttons are shown or hidden, so the page repacks its columns.
/// </summary>
public class ClockInOutVisibilityChanges
{
}
