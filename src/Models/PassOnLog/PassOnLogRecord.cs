using OfficerReports.Models.Base;

namespace OfficerReports.Models.PassOnLog;

/// <summary>
/// A pass-on log of the site as the server lists it; ReadStatus and IsRead are for the signed-in
/// officer, and Entity (the log's files) comes with the log's detail.
/// </summary>
public class PassOnLogRecord : ApiData
{
    public int PassOnLogId { get; set; }
    public DateTime CreatedDate { get; set; }
    public string PostShift { get; set; }
    public string Note { get; set; }
    public string EnteredBy { get; set; }
    public bool IsRead { get; set; }
    public string ReadStatus { get; set; }
    public Entity Entity { get; set; }
}
