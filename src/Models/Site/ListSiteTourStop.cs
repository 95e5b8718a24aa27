/*
 * Data model, based on ApiData, describing one tour stop at a client site, holding both a text
 * type and a numeric type id.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Site;

public class ListSiteTourStop:ApiData
{
    public int SiteTourStopId { get; set; }
    public int ClientSiteId { get; set; }
    public string? ClientSiteName { get; set; }
    public string? TourStopName { get; set; }
    public string? TourStopType { get; set; }
    public string? TourStopDescription { get; set; }
    /// <summary>
    /// Nullable, so a stop with no recorded scan can hold no value here.
    /// </summary>
    public DateTime? LastTourStopScan { get; set; }
    public DateTime CreatedDate { get; set; }
    public bool IsEnabled { get; set; }
    /// <summary>
    /// Nullable, so a record may carry no modifier id.
    /// </summary>
    public int? ModifiedByID { get; set; }
    public bool IsDeleted { get; set; }
    public int TourStopTypeId { get; set; }
    public string? OfficerMessage { get; set; }
    public string? PlacementInstructions { get; set; }
}
