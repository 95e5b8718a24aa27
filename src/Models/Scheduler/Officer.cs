/*
 * Scheduler officer entry pairing an integer user id with a name.
 */
namespace OfficerReports.Models.Scheduler;

public class Officer
{
    public int UserId { get; set; }
    public string UserName { get; set; }
}
