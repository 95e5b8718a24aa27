using OfficerReports.Models.Base;

namespace OfficerReports.Models.ParkingViolation;

/// <summary>
/// One page of the violations found and how many were found in all.
/// </summary>
public class ParkingViolationSearchResult : ApiData
{
    public List<ParkingViolationRecord> Records { get; set; }
    public int TotalCount { get; set; }
}
