/*
 * Kinds of report and site feature, numbered from one. ClockInOut is 1, so a default zero value
 * matches no member, and each later member counts up by one to ViewSchedule at 24.
 */
namespace OfficerReports.Models.Site;

public enum ReportType
{
    ClockInOut = 1,
    DailyActivityReport,
    FieldInspection,
    IncidentReport,
    IncidentChecklist,
    MaintenanceReport,
    ParkingViolation,
    PassOnLogWrite,
    PassOnLogRead,
    PolicyManual,
    PostOrders,
    TemperatureLog,
    TruckCheckIn,
    TruckCheckOut,
    VacationRequest,
    VacationReview,
    VisitorCheckIn,
    VisitorCheckOut,
    ParkingViolationSearch,
    Messaging,
    SiteCheckReport,
    LoneWorkerSafetyCheck,
    TourTracker,
    ViewSchedule
}
