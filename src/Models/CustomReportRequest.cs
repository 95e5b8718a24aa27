/*
 * Answers to a server-defined custom report, in the form posted to the API and in a Realm copy
 * held until the phone can send it. ToRealmObject serializes the Answers list with Json.NET and
 * ToApiRequest parses it back, while the other fields are copied one to one.
 */
using Newtonsoft.Json;
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models;

public class CustomReportRequest : ApiRequest
{
    public int CustomReportId { get; set; }
    public int ClientSiteId { get; set; }
    public bool IsAttachmentAdded { get; set; }
    public List<CustomReportAnswer> Answers { get; set; } = new();

    public override RealmObject ToRealmObject()
    {
        return new CustomReportRequestDto
        {
            CustomReportId = CustomReportId,
            ClientSiteId = ClientSiteId,
            IsAttachmentAdded = IsAttachmentAdded,
            Answers = JsonConvert.SerializeObject(Answers)
        };
    }
}

public class CustomReportAnswer
{
    public int ControlId { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// Keeps the answers as JSON text.
/// </summary>
public class CustomReportRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "CustomReportData/InsertCustomReportData";

    public int CustomReportId { get; set; }
    public int ClientSiteId { get; set; }
    public bool IsAttachmentAdded { get; set; }
    /// <summary>
    /// Example: one answer with ControlId 5 and Value "Yes" is stored as
    /// [{"ControlId":5,"Value":"Yes"}]; a request whose Answers is null is stored as "null" and
    /// comes back null.
    /// </summary>
    public string Answers { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CustomReportRequest
        {
            CustomReportId = CustomReportId,
            ClientSiteId = ClientSiteId,
            IsAttachmentAdded = IsAttachmentAdded,
            Answers = JsonConvert.DeserializeObject<List<CustomReportAnswer>>(Answers)
        };
    }
}
