using OfficerReports.Models.Base;

namespace OfficerReports.Models.Site;

public class ClientSite : ApiData
{
    public int ClientSiteId { get; set; }
    public int ClientId { get; set; }
    public string SiteName { get; set; }
    public string ClientName { get; set; }

    /// <summary>
    /// Which site menu items the site offers, fetched when the site is chosen.
    /// </summary>
    public List<ListSiteMobileAppConfigurations> SiteMobileAppConfigurations { get; set; } = new();
}
