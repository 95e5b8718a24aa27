/*
 * Request model extending ApiRequest with a single integer RoleId.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Shifts
{
    public class GetShiftsByRole : ApiRequest
    {
        public int RoleId { get; set; }
    }
}
