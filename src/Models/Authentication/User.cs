/*
 * The signed-in officer as the API returns it, with a role, optional client and customer ids, and
 * a mimic position.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Authentication;

public class User : ApiData
{
    public int UserId { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public int RoleId { get; set; }
    public int? ClientId { get; set; }
    public int? CustomerId { get; set; }
    public MimicData MimicData { get; set; }

    /// <summary>
    /// Trim drops the joining space when one part is empty: FirstName "Ann" and LastName null give
    /// "Ann".
    /// </summary>
    public string FullName => $"{FirstName} {LastName}".Trim();
}
