/*
 * Kinds of top notification banner; Unknown is zero, which is the default value.
 */
namespace OfficerReports.Services.Dialog;

public enum TopNotificationBannerType
{
    Unknown = 0,
    Info,
    Error,
    Warning,
    InProgress,
    Success
}
