using OfficerReports.Models.Base;

namespace OfficerReports.Models.DataReports;

/// <summary>
/// The report (entity) uploaded files are recorded against.
/// </summary>
public class EntityRequest : ApiRequest
{
    public int EntityId { get; set; }
    public int EntityTypeId { get; set; }
    public int SiteId { get; set; }
    public int CustomerId { get; set; }
    public int CustomReportId { get; set; }
}

/// <summary>
/// The files uploaded for a report, recorded on the server.
/// </summary>
public class EntityFilesRequest : EntityRequest
{
    public List<EntityFile> Files { get; set; } = new();
}
