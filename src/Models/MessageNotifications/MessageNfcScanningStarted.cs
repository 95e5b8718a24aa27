namespace OfficerReports.Models.MessageNotifications;

/// <summary>
/// Sent when the tour tracker starts waiting for a tag: the NFC icon flashes.
/// </summary>
public class MessageNfcScanningStarted
{
}
