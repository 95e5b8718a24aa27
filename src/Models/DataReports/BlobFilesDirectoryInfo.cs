namespace OfficerReports.Models.DataReports;

/// <summary>
/// Files uploaded together: what they are for (Purpose) and the part of the report they belong to
/// (Section, such as the officer's or the vehicle's photos).
/// </summary>
public class BlobFilesDirectoryInfo
{
    public string Purpose { get; set; }
    public string Section { get; set; }
    public List<FileInfo> Files { get; set; } = new();
}
