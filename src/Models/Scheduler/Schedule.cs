/*
 * Describes a scheduled shift with its dates, recurrence, officers and site colour, and derives a
 * brush and the start and end time zones from the stored text.
 */
namespace OfficerReports.Models.Scheduler;

/// <summary>
/// A shift as the scheduler shows it; SurrogateId tells the entries of one list apart.
/// </summary>
public class Schedule
{
    public int SurrogateId { get; set; }
    public int ScheduleId { get; set; }
    public string SiteName { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public bool IsAllDay { get; set; }
    public string RecurrenceRule { get; set; }
    public int? RecurrenceId { get; set; }
    public System.Collections.ObjectModel.ObservableCollection<DateTime> RecurrenceException { get; set; }
    public List<Officer> OfficerList { get; set; }
    public string StartTimezone { get; set; }
    public string EndTimezone { get; set; }
    public string SiteColor { get; set; }

    /// <summary>
    /// A new brush is built from SiteColor's text on every read.
    /// </summary>
    public Brush Background => new SolidColorBrush(Color.FromArgb(SiteColor));
    public TimeZoneInfo StartTimeZoneInfo => Zone(StartTimezone);
    public TimeZoneInfo EndTimeZoneInfo => Zone(EndTimezone);

    /// <summary>
    /// A null id is passed as empty text, which finds no zone, so a missing or unknown id falls
    /// back to the phone's local zone.
    /// </summary>
    private static TimeZoneInfo Zone(string id) =>
        TimeZoneInfo.TryFindSystemTimeZoneById(id ?? string.Empty, out var zone) ? zone : TimeZoneInfo.Local;
}
