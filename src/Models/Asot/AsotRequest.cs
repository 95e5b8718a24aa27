using OfficerReports.Models.Base;
using PropertyChanged;
using Realms;

namespace OfficerReports.Models.Asot;

/// <summary>
/// One ASOT report sent to the hub: the officer is at the site, with the phone's connection.
/// </summary>
public class AsotRequest : ApiRequest
{
    public int UserId { get; set; }
    public int ClientSiteId { get; set; }
    public string ConnectionType { get; set; }
    public DateTime CreatedOn { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new AsotRequestDto
        {
            UserId = UserId,
            ClientSiteId = ClientSiteId,
            ConnectionType = ConnectionType,
            CreatedOn = CreatedOn
        };
    }
}

/// <summary>
/// An ASOT report kept on the phone until the hub has it.
/// </summary>
[Preserve(AllMembers = true)]
public class AsotRequestDto : RealmObject, IApiRequest
{
    [DoNotNotify]
    public int UserId { get; set; }

    [DoNotNotify]
    public int ClientSiteId { get; set; }

    [DoNotNotify]
    public string ConnectionType { get; set; }

    [DoNotNotify]
    public DateTime CreatedOn { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new AsotRequest
        {
            UserId = UserId,
            ClientSiteId = ClientSiteId,
            ConnectionType = ConnectionType,
            CreatedOn = CreatedOn
        };
    }
}
