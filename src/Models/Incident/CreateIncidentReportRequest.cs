/*
 * An incident report, posted to Report/InsertIncidentReport or held in Realm as
 * CreateIncidentReportRequestDto while it cannot be sent. Both classes carry the same seventeen
 * fields, and the two mappings copy each one unchanged. Adding a field therefore means adding it
 * to both classes and both mappings. Id lives only on the stored copy.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.Incident;

public class CreateIncidentReportRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public int IncidentTypeId { get; set; }
    /// <summary>
    /// Free text, copied whatever IncidentTypeId holds; nothing here ties the two together.
    /// </summary>
    public string OtherIncidentType { get; set; }
    /// <summary>
    /// Because this is a DateTimeOffset, the instant does not depend on the phone's time zone:
    /// 14:30 at +02:00 is the same instant as 12:30 UTC.
    /// </summary>
    public DateTimeOffset IncidentDateTime { get; set; }
    public string IncidentLocation { get; set; }
    public string IncidentSummary { get; set; }
    public string VictimNames { get; set; }
    public string VictimContactInfo { get; set; }
    public string WitnessNames { get; set; }
    public string WitnessContactInfo { get; set; }
    /// <summary>
    /// Setting PoliceCalled neither clears nor checks PoliceNameBadge or PoliceNotCalledReason; all
    /// three are copied as set, in both directions.
    /// </summary>
    public bool PoliceCalled { get; set; }
    public string PoliceNameBadge { get; set; }
    public string PoliceNotCalledReason { get; set; }
    /// <summary>
    /// These are strings, so any text, leading zeros included, passes through unparsed.
    /// </summary>
    public string FireTruckNumber { get; set; }
    public string AmbulanceNumber { get; set; }
    public string IncidentReportNumber { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateIncidentReportRequestDto
        {
            ClientSiteId = ClientSiteId,
            IncidentTypeId = IncidentTypeId,
            OtherIncidentType = OtherIncidentType,
            IncidentDateTime = IncidentDateTime,
            IncidentLocation = IncidentLocation,
            IncidentSummary = IncidentSummary,
            VictimNames = VictimNames,
            VictimContactInfo = VictimContactInfo,
            WitnessNames = WitnessNames,
            WitnessContactInfo = WitnessContactInfo,
            PoliceCalled = PoliceCalled,
            PoliceNameBadge = PoliceNameBadge,
            PoliceNotCalledReason = PoliceNotCalledReason,
            FireTruckNumber = FireTruckNumber,
            AmbulanceNumber = AmbulanceNumber,
            IncidentReportNumber = IncidentReportNumber,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

/// <summary>
/// Stored copy of the report. Id has no field on the request, so ToApiRequest drops it. Endpoint is
/// the same for every row.
/// </summary>
public class CreateIncidentReportRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "Report/InsertIncidentReport";

    public int ClientSiteId { get; set; }
    public int IncidentTypeId { get; set; }
    public string OtherIncidentType { get; set; }
    public DateTimeOffset IncidentDateTime { get; set; }
    public string IncidentLocation { get; set; }
    public string IncidentSummary { get; set; }
    public string VictimNames { get; set; }
    public string VictimContactInfo { get; set; }
    public string WitnessNames { get; set; }
    public string WitnessContactInfo { get; set; }
    public bool PoliceCalled { get; set; }
    public string PoliceNameBadge { get; set; }
    public string PoliceNotCalledReason { get; set; }
    public string FireTruckNumber { get; set; }
    public string AmbulanceNumber { get; set; }
    public string IncidentReportNumber { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreateIncidentReportRequest
        {
            ClientSiteId = ClientSiteId,
            IncidentTypeId = IncidentTypeId,
            OtherIncidentType = OtherIncidentType,
            IncidentDateTime = IncidentDateTime,
            IncidentLocation = IncidentLocation,
            IncidentSummary = IncidentSummary,
            VictimNames = VictimNames,
            VictimContactInfo = VictimContactInfo,
            WitnessNames = WitnessNames,
            WitnessContactInfo = WitnessContactInfo,
            PoliceCalled = PoliceCalled,
            PoliceNameBadge = PoliceNameBadge,
            PoliceNotCalledReason = PoliceNotCalledReason,
            FireTruckNumber = FireTruckNumber,
            AmbulanceNumber = AmbulanceNumber,
            IncidentReportNumber = IncidentReportNumber,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
