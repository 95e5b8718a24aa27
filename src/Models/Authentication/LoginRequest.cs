/*
 * Login credentials body; it inherits the base ToRealmObject, which returns null, so it has no
 * offline copy.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Authentication;

public class LoginRequest : ApiRequest
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public string DeviceType { get; set; }
}
