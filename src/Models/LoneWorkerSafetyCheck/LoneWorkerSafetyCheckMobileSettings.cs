/*
 * Keeps the lone-worker check settings and schedules the next alert from the device's local clock.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace OfficerReports.Models.LoneWorkerSafetyCheck
{
    public class LoneWorkerSafetyCheckMobileSettings
    {
        public bool IsEnabled { get; set; }
        public int AlertIssueInterval { get; set; }
        public int AllowedResponseTime { get; set; }
        public DateTime NextAlertTime { get; set; }

        public void UpdateNextAlertTime()
        {
            // AlertIssueInterval is taken as minutes: an interval of 30 set at 14:00 local time
            // gives 14:30.
            NextAlertTime = DateTime.Now.AddMinutes(AlertIssueInterval);
        }
    }
}
