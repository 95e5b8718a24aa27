namespace OfficerReports.Models.Vacation;

/// <summary>
/// One of the officer's vacation requests as the server keeps it, with its status.
/// </summary>
public class VacationRequest
{
    public int VacationRequestId { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public DateTime SubmissionDate { get; set; }
    public string Comments { get; set; }
    public int VacationRequestStatusId { get; set; }
    public string VacationRequestStatusName { get; set; }
}
