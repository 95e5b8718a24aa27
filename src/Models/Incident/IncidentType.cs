/*
 * The incident types an incident report can choose from, wrapped in Data.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Incident;

public class IncidentType : ApiData
{
    public List<IncidentTypeItem> Data { get; set; }
}

public class IncidentTypeItem
{
    public int TypeDataId { get; set; }
    public string TypeDataName { get; set; }
}
