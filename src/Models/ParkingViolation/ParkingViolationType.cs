/*
 * Holds the violation types the server lists, each with an id, a name and a sort position.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.ParkingViolation;

public class ParkingViolationType : ApiData
{
    public List<ParkingViolationTypeItem> Data { get; set; }
}

public class ParkingViolationTypeItem
{
    public int TypeDataId { get; set; }
    public string TypeDataName { get; set; }
    public int SortOrder { get; set; }
}
