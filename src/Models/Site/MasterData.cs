using OfficerReports.Models.Base;

namespace OfficerReports.Models.Site;

/// <summary>
/// The lists the report forms choose from, fetched when a site is chosen and kept for offline use.
/// </summary>
public class MasterData : ApiData
{
}
