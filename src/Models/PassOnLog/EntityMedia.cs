namespace OfficerReports.Models.PassOnLog;

/// <summary>
/// A file other than a picture uploaded with a pass-on log.
/// </summary>
public class EntityMedia : EntityFile
{
}
