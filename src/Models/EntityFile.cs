namespace OfficerReports.Models;

/// <summary>
/// A file recorded on the server for a report (entity): its name and where it was uploaded.
/// </summary>
public class EntityFile
{
    public string EntityFileName { get; set; }
    public string EntityFileUrl { get; set; }
    public string Purpose { get; set; }
    public string Section { get; set; }
}
