using OfficerReports.Models.Base;

namespace OfficerReports.Models.ClockInOut;

/// <summary>
/// Opens (clock in) or closes (clock out) the officer's Shift, Break or Lunch entry at the site.
/// </summary>
public class ClockInOutRequest : ApiRequest
{
    public const string Shift = "Shift";
    public const string Break = "Break";
    public const string Lunch = "Lunch";

    public int ClientSiteId { get; set; }
    public string EntryType { get; set; }
    public string Comment { get; set; }
}
