namespace OfficerReports.Models.Incident;

/// <summary>
/// The steps to follow for one incident type, numbered from 1.
/// </summary>
public class IncidentChecklistGroup : List<StepInfo>
{
    public string IncidentType { get; set; }
}

public class StepInfo
{
    public int Index { get; set; }
    public string Description { get; set; }
}
