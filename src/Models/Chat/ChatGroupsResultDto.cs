using Newtonsoft.Json;
using Realms;

namespace OfficerReports.Models.Chat;

/// <summary>
/// An officer's chat groups as last fetched, kept in Realm (as the server's JSON) so the list shows
/// offline.
/// </summary>
public class ChatGroupsResultDto : RealmObject
{
    [PrimaryKey]
    public int UserId { get; set; }

    public string Json { get; set; }

    public List<ChatGroup> ToChatGroups() => JsonConvert.DeserializeObject<List<ChatGroup>>(Json);
}
