namespace OfficerReports.Models.Chat;

/// <summary>
/// The items of a message's context menu about the sender's profile picture.
/// </summary>
public enum ProfileImageMenu
{
    EditImageProfile,
    ViewProfileImage,
    ViewDriverProfile
}
