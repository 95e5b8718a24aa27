namespace OfficerReports.Models.VisitorCheckInOut;

/// <summary>
/// A visitor checked in at the site and not yet checked out; ReportId is the check-in.
/// </summary>
public class VisitorCheckOutRecord
{
    public int ReportId { get; set; }
    public string VisitorName { get; set; }
    public string Company { get; set; }
    public string Destination { get; set; }
    public DateTime InDate { get; set; }
}
