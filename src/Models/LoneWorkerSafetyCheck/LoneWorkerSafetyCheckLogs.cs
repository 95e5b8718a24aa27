/*
 * Holds one lone-worker safety-check log entry from the API. Its stored alert and response times
 * become local, long-format strings for display, with a localized no-response message used when
 * the officer never checked in.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using OfficerReports.Constants;
using OfficerReports.Models.Base;
using OfficerReports.Resources.Strings;

namespace OfficerReports.Models.LoneWorkerSafetyCheck
{
    public class LoneWorkerSafetyCheckLogs : ApiData
    {
        public int UserId { get; set; }
        public string OfficerFirstName { get; set; }
        public string OfficerLastName { get; set; }
        public string Phone { get; set; }
        public DateTime AlertIssuedTime { get; set; }
        public DateTime ResponseTime { get; set; }
        public bool HasCheckedIn { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public string ResponseMessage { get; set; }
        
        [JsonIgnore]
        public string AlertIssuedLocalTime => AlertIssuedTime.ToLocalTime().ToString(AppConstants.DateTimeFormatLong);
        /// <summary>
        /// ResponseTime is read only when HasCheckedIn is true; otherwise the text comes from the
        /// resource file.
        /// </summary>
        public string ResponseMessageOrLocalTime => HasCheckedIn ? ResponseTime.ToLocalTime().ToString(AppConstants.DateTimeFormatLong) : AppResource.NoResponseMessage;
    }
}
