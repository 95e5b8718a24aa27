/*
 * Add or Remove for a message notification; Add is zero, the default.
 */
namespace OfficerReports.Models.MessageNotifications;

public enum MessageAction
{
    Add,
    Remove
}
