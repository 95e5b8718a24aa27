/*
 * Carries a site check report for one client site and its Realm copy, which keeps the report when
 * it cannot be sent and rebuilds the same request later.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.SiteCheckReport;

public class CreateSiteCheckReport : ApiRequest
{
    public int ClientSiteId { get; set; }
    public int ClientId { get; set; }
    public string Details { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateSiteCheckReportDto
        {
            ClientSiteId = ClientSiteId,
            ClientId = ClientId,
            Details = Details,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

public class CreateSiteCheckReportDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// Not set by ToRealmObject; CacheData gives it a new Guid and returns that Guid as
    /// CachedDataId.
    /// </summary>
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "SOSAlertAndCheckSite/InsertCheckSite";

    public int ClientSiteId { get; set; }
    public int ClientId { get; set; }
    public string Details { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        // Mirrors ToRealmObject; a field added to one side must be added to both, or it is lost
        // while the report waits.
        return new CreateSiteCheckReport
        {
            ClientSiteId = ClientSiteId,
            ClientId = ClientId,
            Details = Details,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
