/*
 * Carries one row of a parking violation search: who and what was cited, where, for what fine and
 * whether the vehicle was towed, read from the server as ApiData.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.ParkingViolation;

/// <summary>
/// A reported violation as the search lists it; ViolationType is the type's name.
/// </summary>
public class ParkingViolationRecord : ApiData
{
    public DateTime CreatedDate { get; set; }
    public string ViolatorFirstName { get; set; }
    public string ViolatorLastName { get; set; }
    public string VehicleMake { get; set; }
    public string VehicleModel { get; set; }
    public string VehicleColor { get; set; }
    public string LicensePlateNumber { get; set; }
    public string Vin { get; set; }
    public string ViolationType { get; set; }
    public string TypeIfOther { get; set; }
    public string ViolationNumber { get; set; }
    public string Location { get; set; }
    /// <summary>
    /// Fine is kept as text, so no arithmetic is done on it here.
    /// </summary>
    public string Fine { get; set; }
    public bool VehicleTowed { get; set; }
    public string Detail { get; set; }
}
