/*
 * Records a scan at a tour stop and reads back the scans of a site.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.TourTracker;

namespace OfficerReports.Services.TourTracker;

public interface ITourTrackerService
{
    Task<ApiResponse> CreateTourStopScan(TourStopScan request);
    Task<ApiResponse> GetTourStopScans(int clientSiteId);
}
