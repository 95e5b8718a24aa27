using Realms;

namespace OfficerReports.Models;

/// <summary>
/// A report file waiting in Realm to be uploaded: with the cached report it belongs to (ReportId),
/// or with the server's report id (EntityId) when only the upload failed.
/// </summary>
public class FileInfoDto : RealmObject
{
    [PrimaryKey]
    public Guid Id { get; set; } = Guid.NewGuid();

    public Guid ReportId { get; set; }
    public int? EntityId { get; set; }
    public int EntityType { get; set; }
    public string Purpose { get; set; }
    public string Section { get; set; }
    public int CustomerId { get; set; }
    public int SiteId { get; set; }
    public int CustomReportId { get; set; }
    public string FileName { get; set; }
    public string FullPath { get; set; }
    public string ContentType { get; set; }
    public long Size { get; set; }

    public FileInfo ToFileInfo()
    {
        return new FileInfo { FileName = FileName, FullPath = FullPath, ContentType = ContentType, Size = Size, EntityId = EntityId };
    }
}
