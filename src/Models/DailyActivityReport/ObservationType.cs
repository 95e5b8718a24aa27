/*
 * The observation types a daily activity report can choose from.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.DailyActivityReport;

public class ObservationType : ApiData
{
    /// <summary>
    /// The items arrive wrapped in Data.
    /// </summary>
    public List<ObservationTypeItem> Data { get; set; }
}

public class ObservationTypeItem
{
    public int TypeDataId { get; set; }
    public string TypeDataName { get; set; }
    public int SortOrder { get; set; }
}
