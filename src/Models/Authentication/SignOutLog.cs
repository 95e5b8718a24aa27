/*
 * Request body sent on sign-out, giving client site and device type.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Authentication
{
    public class SignOutLog : ApiRequest
    {
        public int ClientSiteId { get; set; }
        public string DeviceType { get; set; }
    }
}
