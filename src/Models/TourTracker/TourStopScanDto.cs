/*
 * Rebuilds the TourStopScan request from the Realm copy; ScanDate is stored with an offset and
 * comes back as a local DateTime.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.TourTracker;

/// <summary>
/// A scan made offline, kept in Realm until it is posted.
/// </summary>
public class TourStopScanDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// A public constant, so the path can be read without an instance.
    /// </summary>
    public const string InsertEndpoint = "TourTracker/InsertTourStopScan";

    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => InsertEndpoint;

    public int TourStopId { get; set; }
    public string TourStopName { get; set; }
    public int ClientSiteId { get; set; }
    /// <summary>
    /// Stored as DateTimeOffset; the DateTime assigned to it in ToRealmObject is converted
    /// implicitly.
    /// </summary>
    public DateTimeOffset ScanDate { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new TourStopScan
        {
            TourStopId = TourStopId,
            TourStopName = TourStopName,
            ClientSiteId = ClientSiteId,
            ScanDate = ScanDate.LocalDateTime
        };
    }
}
