using OfficerReports.Models.Base;

namespace OfficerReports.Models.ClockInOut;

/// <summary>
/// One shift, break or lunch of the officer at the site; OutDate stays null while it is open.
/// </summary>
public class ClockEntry : ApiData
{
    public int ClockEntryId { get; set; }
    public string EntryType { get; set; }
    public DateTime InDate { get; set; }
    public DateTime? OutDate { get; set; }
    public int? MinutesBetween { get; set; }
    public string InComment { get; set; }
    public string OutComment { get; set; }
}
