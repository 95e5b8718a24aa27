/*
 * Turns a pass-on log into a Realm object and back, so a log written offline can be kept and later
 * rebuilt as the request it was. ToRealmObject and ToApiRequest copy the same four fields in
 * opposite directions.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.PassOnLog;

/// <summary>
/// A pass-on log written for the next shift: the post/shift it is for and its note.
/// </summary>
public class CreatePassOnLogReportRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public string PostShift { get; set; }
    public string Note { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreatePassOnLogReportRequestDto
        {
            ClientSiteId = ClientSiteId,
            PostShift = PostShift,
            Note = Note,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

public class CreatePassOnLogReportRequestDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// ToRealmObject leaves Id empty; CacheData sets a new Guid before the Realm write, so each
    /// kept log gets its own key.
    /// </summary>
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "PassOnLog/InsertPassOnLog";

    public int ClientSiteId { get; set; }
    public string PostShift { get; set; }
    public string Note { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreatePassOnLogReportRequest
        {
            ClientSiteId = ClientSiteId,
            PostShift = PostShift,
            Note = Note,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
