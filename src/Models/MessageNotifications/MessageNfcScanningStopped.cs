namespace OfficerReports.Models.MessageNotifications;

/// <summary>
/// Sent when the tour tracker stops waiting for a tag: the NFC icon stops flashing.
/// </summary>
public class MessageNfcScanningStopped
{
}
