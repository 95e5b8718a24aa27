namespace OfficerReports.Models.TruckCheckInOut;

/// <summary>
/// A truck checked in at the site and not yet checked out; ReportId is its check-in.
/// </summary>
public class TruckCheckOutRecord
{
    public int ReportId { get; set; }
    public string Company { get; set; }
    public string InDriver { get; set; }
    public string TractorNumber { get; set; }
    public DateTime InDate { get; set; }
}
