/*
 * Carries a truck check-in for a site (company, driver, tractor, trailer, seal and dock bay) and
 * its Realm copy, which keeps the check-in when it cannot be sent and rebuilds the same request
 * later.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.TruckCheckInOut;

public class CreateTruckCheckInReportRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public string Company { get; set; }
    public string InDriver { get; set; }
    public string TractorNumber { get; set; }
    public string TrailerNumber { get; set; }
    public string SealNumber { get; set; }
    public string DockBay { get; set; }
    /// <summary>
    /// Only a flag; no file data is part of this request or its Realm copy.
    /// </summary>
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateTruckCheckInReportRequestDto
        {
            ClientSiteId = ClientSiteId,
            Company = Company,
            InDriver = InDriver,
            TractorNumber = TractorNumber,
            TrailerNumber = TrailerNumber,
            SealNumber = SealNumber,
            DockBay = DockBay,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

public class CreateTruckCheckInReportRequestDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// Left as Guid.Empty by ToRealmObject until CacheData assigns a new Guid.
    /// </summary>
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "TruckCheckInOut/InsertTruckCheckIn";

    public int ClientSiteId { get; set; }
    public string Company { get; set; }
    public string InDriver { get; set; }
    public string TractorNumber { get; set; }
    public string TrailerNumber { get; set; }
    public string SealNumber { get; set; }
    public string DockBay { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        // Copies the fields back one for one; keep this list in step with ToRealmObject, or a
        // field is lost while the check-in waits.
        return new CreateTruckCheckInReportRequest
        {
            ClientSiteId = ClientSiteId,
            Company = Company,
            InDriver = InDriver,
            TractorNumber = TractorNumber,
            TrailerNumber = TrailerNumber,
            SealNumber = SealNumber,
            DockBay = DockBay,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
