namespace OfficerReports.Models.PassOnLog;

/// <summary>
/// A picture uploaded with a pass-on log.
/// </summary>
public class EntityPhoto : EntityFile
{
}
