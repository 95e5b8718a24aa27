/*
 * Carries a visitor check-in for a site (visitor, company, destination, badge, kind of ID and
 * notes) and its Realm copy, so a check-in made offline is kept and later rebuilt as the same
 * request.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.VisitorCheckInOut;

public class VisitorCheckInRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public string VisitorName { get; set; }
    public string Company { get; set; }
    public string Destination { get; set; }
    public string BadgeNumber { get; set; }
    public string TypeOfId { get; set; }
    public bool FacingCovering { get; set; }
    public string EntryNotes { get; set; }
    /// <summary>
    /// Only a flag; no file data is part of the request or its Realm copy.
    /// </summary>
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new VisitorCheckInRequestDto
        {
            ClientSiteId = ClientSiteId,
            VisitorName = VisitorName,
            Company = Company,
            Destination = Destination,
            BadgeNumber = BadgeNumber,
            TypeOfId = TypeOfId,
            FacingCovering = FacingCovering,
            EntryNotes = EntryNotes,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

public class VisitorCheckInRequestDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// ToRealmObject leaves it empty; CacheData sets a new Guid before adding the copy to Realm,
    /// and returns it as CachedDataId.
    /// </summary>
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "VisitorCheckInOut/InsertVisitorCheckIn";

    public int ClientSiteId { get; set; }
    public string VisitorName { get; set; }
    public string Company { get; set; }
    public string Destination { get; set; }
    public string BadgeNumber { get; set; }
    public string TypeOfId { get; set; }
    public bool FacingCovering { get; set; }
    public string EntryNotes { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        // The reverse of ToRealmObject, field for field; a new field must go into both classes and
        // both copies or it is dropped while the check-in waits.
        return new VisitorCheckInRequest
        {
            ClientSiteId = ClientSiteId,
            VisitorName = VisitorName,
            Company = Company,
            Destination = Destination,
            BadgeNumber = BadgeNumber,
            TypeOfId = TypeOfId,
            FacingCovering = FacingCovering,
            EntryNotes = EntryNotes,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
