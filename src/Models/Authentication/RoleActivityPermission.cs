/*
 * Carries one role's rights for one activity as returned by the API. Edit, delete and read-only
 * are separate flags, and creation and optional modification audit fields sit alongside them.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Authentication
{
    public class RoleActivityPermission : ApiData
    {
        public int RolePermissionId { get; set; }
        public int RoleId { get; set; }
        public string Role { get; set; }
        public int ActivityId { get; set; }
        public string ActivityName { get; set; }
        public bool HasPermissionEdit { get; set; }
        public bool HasPermissionDelete { get; set; }
        public bool HasPermissionReadonly { get; set; }
        public DateTime CreateDate { get; set; }
        public int? CreatedById { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public int? ModifiedById { get; set; }
    }
}
