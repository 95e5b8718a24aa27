/*
 * Holds a container name and URI returned as API data.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Authentication
{
    public class SasToken : ApiData
    {
        public string ContainerName { get; set; }
        public string Uri { get; set; }
    }
}
