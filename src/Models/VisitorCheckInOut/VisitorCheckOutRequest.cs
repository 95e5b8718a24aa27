/*
 * Asks to check out the visitor of check-in ReportId, with an exit note.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.VisitorCheckInOut;

public class VisitorCheckOutRequest : ApiRequest
{
    public int ReportId { get; set; }
    public string NoteExit { get; set; }
}
