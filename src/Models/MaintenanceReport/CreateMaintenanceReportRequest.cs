/*
 * A maintenance report, posted to Report/InsertMaintenanceReport or held in Realm as
 * CreateMaintenanceReportRequestDto until it can be sent. The two mappings copy its four fields
 * one to one.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.MaintenanceReport;

public class CreateMaintenanceReportRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public int MaintenanceTypeId { get; set; }
    /// <summary>
    /// Free text, copied unchanged in both directions, null included.
    /// </summary>
    public string Details { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateMaintenanceReportRequestDto
        {
            ClientSiteId = ClientSiteId,
            MaintenanceTypeId = MaintenanceTypeId,
            Details = Details,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

/// <summary>
/// Id is the stored copy's own key; the request has none, so ToApiRequest leaves it behind.
/// </summary>
public class CreateMaintenanceReportRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "Report/InsertMaintenanceReport";

    public int ClientSiteId { get; set; }
    public int MaintenanceTypeId { get; set; }
    public string Details { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreateMaintenanceReportRequest
        {
            ClientSiteId = ClientSiteId,
            MaintenanceTypeId = MaintenanceTypeId,
            Details = Details,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
