using OfficerReports.Models.Base;

namespace OfficerReports.Models.ParkingViolation;

/// <summary>
/// The search criteria (a null type or empty LP matches every violation) and the page asked for.
/// </summary>
public class ParkingViolationSearchRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public int? ParkingViolationTypeId { get; set; }
    public string LicensePlateNumber { get; set; }
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
}
