/*
 * A daily activity report with its observation, posted to Report/InsertDARandObservation or held
 * in Realm while the phone cannot send it. ToRealmObject and ToApiRequest copy the six report
 * fields one to one. A field added to one class must also be added to the other and to both
 * mappings, or it is lost while the report waits offline.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.DailyActivityReport;

/// <summary>
/// A daily activity report with the observation the officer made.
/// </summary>
public class CreateDailyActivityReportRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public int ClientId { get; set; }
    public int ObservationTypeId { get; set; }
    public string Observation { get; set; }
    public DateTime ObservedAt { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateDailyActivityReportRequestDto
        {
            ClientSiteId = ClientSiteId,
            ClientId = ClientId,
            ObservationTypeId = ObservationTypeId,
            Observation = Observation,
            ObservedAt = ObservedAt,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

/// <summary>
/// Stored copy of the report. Id, its primary key, has no counterpart on the request, so neither
/// mapping touches it. Endpoint is the same for every row.
/// </summary>
public class CreateDailyActivityReportRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "Report/InsertDARandObservation";

    public int ClientSiteId { get; set; }
    public int ClientId { get; set; }
    public int ObservationTypeId { get; set; }
    public string Observation { get; set; }
    public DateTime ObservedAt { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreateDailyActivityReportRequest
        {
            ClientSiteId = ClientSiteId,
            ClientId = ClientId,
            ObservationTypeId = ObservationTypeId,
            Observation = Observation,
            ObservedAt = ObservedAt,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
