namespace OfficerReports.Models.Chat;

/// <summary>
/// A chat group the officer is a member of.
/// </summary>
public class ChatGroup
{
    public int ChatGroupId { get; set; }

    public string GroupName { get; set; }
}
