namespace OfficerReports.Models.Site;

/// <summary>
/// An entry of the site menu's report list, such as one of the site's custom reports.
/// </summary>
public class SiteMenuItem
{
    public int CustomReportId { get; set; }
    public string Value { get; set; }
    public string DisplayName { get; set; }
}
