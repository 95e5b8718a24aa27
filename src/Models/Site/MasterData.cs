using OfficerReports.Models.Base;
using OfficerReports.Models.DailyActivityReport;
using OfficerReports.Models.Incident;
using OfficerReports.Models.MaintenanceReport;
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Models.Scheduler;
using OfficerReports.Models.TemperatureLog;

namespace OfficerReports.Models.Site;

/// <summary>
/// The lists the report forms choose from, fetched when a site is chosen and kept for offline use.
/// </summary>
public class MasterData : ApiData
{
    public ObservationType ObservationData { get; set; }
    public List<Officer> Officers { get; set; }
    public MaintenanceType MaintenanceType { get; set; }
    public ParkingViolationType ParkingViolationType { get; set; }
    public IncidentType IncidentType { get; set; }
    public EquipmentType EquipmentType { get; set; }
}
