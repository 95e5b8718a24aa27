/*
 * Data model, based on ApiData, that ties one client site to a ReportType activity with a Show
 * flag and an Order number.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Site;

public class ListSiteMobileAppConfigurations:ApiData
{
    public int ClientSiteId { get; set; }
    public ReportType OfficerPortalActivityId { get; set; }
    public string? ActivityName { get; set; }
    public bool Show { get; set; }
    public int Order { get; set; }
}
