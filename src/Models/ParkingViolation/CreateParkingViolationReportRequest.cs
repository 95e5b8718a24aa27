/*
 * A parking violation report, posted to ParkingViolation/InsertParkingViolation or held in Realm
 * as CreateParkingViolationReportRequestDto while the phone cannot send it. The request and the
 * stored copy share sixteen fields, and ToRealmObject and ToApiRequest copy each one across
 * unchanged. A field added to one class must also be added to the other and to both mappings, or
 * it will not survive a stay offline.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.ParkingViolation;

public class CreateParkingViolationReportRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public string ViolatorFirstName { get; set; }
    public string ViolatorLastName { get; set; }
    public string VehicleMake { get; set; }
    public string VehicleModel { get; set; }
    public string VehicleColor { get; set; }
    /// <summary>
    /// The plate and VIN are plain text, copied without trimming, casing or format checks.
    /// </summary>
    public string LicensePlateNumber { get; set; }
    public string Vin { get; set; }
    public int ParkingViolationTypeId { get; set; }
    /// <summary>
    /// Free text, copied whatever ParkingViolationTypeId holds; nothing here ties the two together.
    /// </summary>
    public string TypeIfOther { get; set; }
    public string ViolationNumber { get; set; }
    public string Location { get; set; }
    /// <summary>
    /// A string, not a number, so "$50" or "50.00" passes through exactly as typed, and nothing
    /// here adds up or compares fines.
    /// </summary>
    public string Fine { get; set; }
    /// <summary>
    /// A plain bool, so it always has a value, false unless set.
    /// </summary>
    public bool VehicleTowed { get; set; }
    public string Detail { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateParkingViolationReportRequestDto
        {
            ClientSiteId = ClientSiteId,
            ViolatorFirstName = ViolatorFirstName,
            ViolatorLastName = ViolatorLastName,
            VehicleMake = VehicleMake,
            VehicleModel = VehicleModel,
            VehicleColor = VehicleColor,
            LicensePlateNumber = LicensePlateNumber,
            Vin = Vin,
            ParkingViolationTypeId = ParkingViolationTypeId,
            TypeIfOther = TypeIfOther,
            ViolationNumber = ViolationNumber,
            Location = Location,
            Fine = Fine,
            VehicleTowed = VehicleTowed,
            Detail = Detail,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

/// <summary>
/// Stored copy of the report. Id is its primary key and has no field on the request. Endpoint is
/// fixed for the type rather than kept per row.
/// </summary>
public class CreateParkingViolationReportRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "ParkingViolation/InsertParkingViolation";

    public int ClientSiteId { get; set; }
    public string ViolatorFirstName { get; set; }
    public string ViolatorLastName { get; set; }
    public string VehicleMake { get; set; }
    public string VehicleModel { get; set; }
    public string VehicleColor { get; set; }
    public string LicensePlateNumber { get; set; }
    public string Vin { get; set; }
    public int ParkingViolationTypeId { get; set; }
    public string TypeIfOther { get; set; }
    public string ViolationNumber { get; set; }
    public string Location { get; set; }
    public string Fine { get; set; }
    public bool VehicleTowed { get; set; }
    public string Detail { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreateParkingViolationReportRequest
        {
            ClientSiteId = ClientSiteId,
            ViolatorFirstName = ViolatorFirstName,
            ViolatorLastName = ViolatorLastName,
            VehicleMake = VehicleMake,
            VehicleModel = VehicleModel,
            VehicleColor = VehicleColor,
            LicensePlateNumber = LicensePlateNumber,
            Vin = Vin,
            ParkingViolationTypeId = ParkingViolationTypeId,
            TypeIfOther = TypeIfOther,
            ViolationNumber = ViolationNumber,
            Location = Location,
            Fine = Fine,
            VehicleTowed = VehicleTowed,
            Detail = Detail,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
