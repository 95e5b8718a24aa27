using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.TourTracker;

/// <summary>
/// A tour stop scanned by its tag or QR code at a site.
/// </summary>
public class TourStopScan : ApiRequest
{
    public int TourStopId { get; set; }
    public string TourStopName { get; set; }
    public int ClientSiteId { get; set; }
    public DateTime ScanDate { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new TourStopScanDto
        {
            TourStopId = TourStopId,
            TourStopName = TourStopName,
            ClientSiteId = ClientSiteId,
            ScanDate = ScanDate
        };
    }
}
