/*
 * Registers the app's Realm object types with Realm's default schema through one static call.
 * Initialize passes every persisted DTO type, from report requests and cached file info to chat
 * and master data, so a Realm opened with the default schema can store them.
 */
using System;
using Realms.Schema;

internal class RealmModuleInitializer
{
    /// <summary>
    /// Realms.Preserve stops the linker from trimming this method, because nothing in this class
    /// calls it.
    /// </summary>
    [Realms.Preserve]
    public static void Initialize()
    {
        // Types added to the default schema only count for Realms opened after this call, so it
        // has to run before the first such Realm is opened. A type left off this list cannot be
        // stored in a Realm that relies on the default schema.
        Realms.Schema.RealmSchema.AddDefaultTypes(
            new Type[] {
                typeof(global::OfficerReports.Models.CustomReportRequestDto),
                typeof(global::OfficerReports.Models.FileInfoDto),
                typeof(global::OfficerReports.Models.VisitorCheckInOut.VisitorCheckInRequestDto),
                typeof(global::OfficerReports.Models.Vacation.CreateVacationRequestDto),
                typeof(global::OfficerReports.Models.TruckCheckInOut.CreateTruckCheckInReportRequestDto),
                typeof(global::OfficerReports.Models.TourTracker.TourStopScanDto),
                typeof(global::OfficerReports.Models.TemperatureLog.CreateTemperatureLogRequestDto),
                typeof(global::OfficerReports.Models.Site.MasterDataDto),
                typeof(global::OfficerReports.Models.SiteCheckReport.CreateSiteCheckReportDto),
                typeof(global::OfficerReports.Models.PassOnLog.CreatePassOnLogReportRequestDto),
                typeof(global::OfficerReports.Models.ParkingViolation.CreateParkingViolationReportRequestDto),
                typeof(global::OfficerReports.Models.MaintenanceReport.CreateMaintenanceReportRequestDto),
                typeof(global::OfficerReports.Models.LoneWorkerSafetyCheck.WatchdogDto),
                typeof(global::OfficerReports.Models.Incident.CreateIncidentReportRequestDto),
                typeof(global::OfficerReports.Models.FieldInspection.CreateFieldInspectionRequestDto),
                typeof(global::OfficerReports.Models.DailyActivityReport.CreateDailyActivityReportRequestDto),
                typeof(global::OfficerReports.Models.Chat.ChatGroupsResultDto),
                typeof(global::OfficerReports.Models.Chat.MessageDto),
                typeof(global::OfficerReports.Models.Asot.AsotRequestDto),
                });
    }
}
