/*
 * Request model that extends ApiRequest with one integer, PassOnLogId.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.PassOnLog
{
    public class ChangeReadStatusRequest : ApiRequest
    {
        public int PassOnLogId { get; set; }
    }
}
