/*
 * Shift data model extending ApiData. It holds the site, start and end times, assigned officer,
 * rate and description, plus optional scan and clock-in or clock-out settings, template links and
 * status flags. Nullable ints hold values that may be absent. ToSchedule reads the id, site,
 * times, title, description, officer fields and the IsOpen and IsPublished flags.
 */
using OfficerReports.Models.Base;
using System;

namespace OfficerReports.Models.Scheduler;

public class ShiftModel : ApiData
{
    public int ShiftId { get; set; }
    public int ClientSiteId { get; set; }
    public string ClientSite { get; set; }
    public DateTime ShiftStart { get; set; }
    public DateTime ShiftEnd { get; set; }
    public string ShiftTitle { get; set; }
    /// <summary>
    /// Null means no officer id, and ToSchedule then builds an empty officer list.
    /// </summary>
    public int? AssignedOfficerId { get; set; }
    public string AssignedOfficer { get; set; }
    public string ShiftRate { get; set; }
    public string Description { get; set; }
    public bool CheckOttScans { get; set; }
    public int? ScansCheckInterval { get; set; }
    public int? MinimumScanCount { get; set; }
    public int? MinimumUniqueStopsScanned { get; set; }
    public bool CheckClockIn { get; set; }
    public int? ClockInMinutesBefore { get; set; }
    public int? ClockInMinutesAfter { get; set; }
    public bool CheckClockOut { get; set; }
    public int? ClockOutMinutesBefore { get; set; }
    public int? ClockOutMinutesAfter { get; set; }
    public int? ClockInJobId { get; set; }
    public int? ClockOutJobId { get; set; }
    public int? ShiftTemplateId { get; set; }
    public bool IsOpen { get; set; }
    public bool IsPublished { get; set; }
    public bool IsTemplateGenerated { get; set; }
    public bool IsInMemory { get; set; }
    /// <summary>
    /// Has no setter and is set once at construction, so each instance gets its own new Guid.
    /// </summary>
    public Guid ShiftUniqId { get; } = Guid.NewGuid();
    public bool IsOfficerOnVacation { get; set; }
}
