using Newtonsoft.Json;

namespace OfficerReports.Models;

/// <summary>
/// A file attached to a report: the copy kept on the phone and, once uploaded, the report it
/// belongs to.
/// </summary>
public class FileInfo
{
    public string FileName { get; set; }
    public string FullPath { get; set; }
    public string ContentType { get; set; }
    public long Size { get; set; }

    [JsonIgnore]
    public string FileBase64 => File.Exists(FullPath) ? Convert.ToBase64String(File.ReadAllBytes(FullPath)) : null;

    /// <summary>
    /// The server's id of the report (entity) the file belongs to, once the report is on the server.
    /// </summary>
    public int? EntityId { get; set; }
}
