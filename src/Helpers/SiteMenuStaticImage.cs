/*
 * Holds one string constant per site menu option, each the image name that option is drawn with,
 * so menu code refers to a constant rather than repeating the name.
 */
namespace OfficerReports.Helpers;

/// <summary>
/// The image each site menu option is shown with.
/// </summary>
public static class SiteMenuStaticImage
{
    /// <summary>
    /// Each value is a bare name with no extension.
    /// </summary>
    public const string ClockInOut = "clock";
    public const string Scheduler = "schedule";
    public const string TourTracker = "map";
    public const string Report = "custom_report";
    public const string DailyActivityReport = "daily_report";
    public const string SiteCheckReport = "site_check";
    public const string FieldInspectionReport = "inspection";
    public const string IncidentReport = "incident_report";
    public const string IncidentChecklist = "checklist";
    public const string MaintenanceReport = "maintenance_report";
    public const string ParkingViolationReport = "parking_violation";
    /// <summary>
    /// The search and the report for parking violations use separate images, as does each check-in
    /// and check-out pair below.
    /// </summary>
    public const string ParkingViolationSearch = "parking_violation_search";
    public const string PassOnLogWrite = "log_write";
    public const string PassOnLogRead = "log_read";
    public const string PolicyManual = "policy_manual";
    public const string PostOrder = "post_orders";
    public const string TemperatureLog = "temperature";
    public const string TruckCheckIn = "truck_checkin";
    public const string TruckCheckOut = "truck_checkout";
    public const string VacationRequest = "vacation_request";
    public const string VacationReview = "vacation_review";
    public const string VisitorCheckIn = "visitor_checkin";
    public const string VisitorCheckOut = "visitor_checkout";
    /// <summary>
    /// Switch site, messaging and sign out have images here too.
    /// </summary>
    public const string SwitchSite = "switch_site";
    public const string Messaging = "chat";
    public const string SignOut = "signout";
}
