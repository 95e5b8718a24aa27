using Newtonsoft.Json;

namespace OfficerReports.Models.TagManager;

/// <summary>
/// Single-letter JSON keys keep tag data short. Renaming a key stops already written tags from
/// reading back. TourStopTypeId is never serialized.
/// </summary>
public class StopTagInformation
{
    /// <summary> Site Tour Stop Id. </summary>
    [JsonProperty("i")]
    public int TourStopId { get; set; }

    /// <summary> Site Tour Stop Name. </summary>
    [JsonProperty("n")]
    public string? TourStopName { get; set; }

    /// <summary> Message to the officer upon scan. </summary>
    [JsonProperty("m")]
    public string? MessageToOfficer { get; set; }

    /// <summary> Placement Instructions. </summary>
    [JsonProperty("p")]
    public string? PlacementInstructions { get; set; }

    /// <summary> Tour Stop Type. </summary>
    [JsonIgnore]
    public int TourStopTypeId { get; set; }
}
