/*
 * Contract for a user's sites and, per site, its mobile app configurations, master data and tour
 * stops.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.SiteService;

public interface ISiteService
{
    Task<ApiResponse> GetSites(int userId);
    Task<ApiResponse> GetSiteConfigurations(int clientSiteId);
    Task<ApiResponse> FetchMasterData(int clientSiteId);
    Task<ApiResponse> GetSiteTourStops(int clientSiteId);
}
