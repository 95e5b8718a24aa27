/*
 * Defines the request bodies for the safety-check API calls. WatchdogRequest and WatchdogDto copy
 * the same three fields into each other, so a check-in can be stored as a Realm object and later
 * turned back into an API request.
 */
using OfficerReports.Models.Base;
using PropertyChanged;
using Realms;

namespace OfficerReports.Models.LoneWorkerSafetyCheck
{
    public class InsertLoneWorkerSafetyCheckLogRequest : ApiRequest
    {
        /// <summary>
        /// Nullable, so a log can be inserted without a position.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int ClientSiteId { get; set; }
    }

    public class LateLoneWorkerSafetyCheckRequest : ApiRequest
    {
        public int CustomerId { get; set; }
        public int WatchdogLogId { get; set; }
        public bool IsCheckedIn { get; set; }
    }

    public class WatchdogRequest : ApiRequest
    {
        public int CustomerId { get; set; }
        public int WatchdogLogId { get; set; }
        public bool IsCheckedIn { get; set; }

        /// <summary>
        /// Copies all three fields into a new WatchdogDto, the Realm-storable form that
        /// ToApiRequest turns back into a request.
        /// </summary>
        public override RealmObject ToRealmObject()
        {
            return new WatchdogDto
            {
                CustomerId = this.CustomerId,
                WatchdogLogId = this.WatchdogLogId,
                IsCheckedIn = this.IsCheckedIn,
            };
        }
    }
    
    /// <summary>
    /// Preserve keeps all members when the linker trims unused code.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class WatchdogDto : RealmObject, IApiRequest
    {
        /// <summary>
        /// DoNotNotify keeps PropertyChanged weaving from adding change notifications to these
        /// persisted fields.
        /// </summary>
        [DoNotNotify]
        public int CustomerId { get; set; }
        
        [DoNotNotify]
        public int WatchdogLogId { get; set; }
        
        [DoNotNotify]
        public bool IsCheckedIn { get; set; }

        public ApiRequest ToApiRequest()
        {
            return new WatchdogRequest
            {
                CustomerId = this.CustomerId,
                WatchdogLogId = this.WatchdogLogId,
                IsCheckedIn = this.IsCheckedIn,
            };
        }
    }
}
