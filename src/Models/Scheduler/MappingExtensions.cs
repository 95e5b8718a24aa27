/*
 * Turns a ShiftModel into a Schedule through an extension method. It copies the shift's id, site,
 * times, title and description, and picks a site color from the shift's open, assignment and
 * publish state. The result is always a timed, non-recurring event in the device's local time
 * zone.
 */
using System;
using System.Collections.Generic;
using Syncfusion.Maui.Scheduler;

namespace OfficerReports.Models.Scheduler
{
    public static class MappingExtensions
    {
        public static Schedule ToSchedule(this ShiftModel shiftModel)
        {
            string siteColor;
            // Open or unassigned comes first, so an open shift shows red even if it is published
            // and staffed. Only shifts that are assigned and not open reach the publish check.
            if (shiftModel.IsOpen || string.IsNullOrEmpty(shiftModel.AssignedOfficer))
            {
                siteColor = "#FF0505"; // Red
            }
            else if (!shiftModel.IsPublished)
            {
                siteColor = "#B2E1FF"; // Light Blue
            }
            else
            {
                siteColor = "#5D91CA"; // Dark Blue
            }

            // Both time zones are the local zone id. ShiftStart and ShiftEnd are passed through
            // without conversion.
            return new Schedule
            {
                ScheduleId = shiftModel.ShiftId,
                SiteName = shiftModel.ClientSite,
                StartDate = shiftModel.ShiftStart,
                EndDate = shiftModel.ShiftEnd,
                Title = shiftModel.ShiftTitle,
                Description = shiftModel.Description,
                IsAllDay = false,
                RecurrenceRule = null,
                RecurrenceException = null,
                OfficerList = shiftModel.AssignedOfficerId.HasValue ? new List<Officer>
                {
                    new Officer
                    {
                        // Whether the list has an entry depends on AssignedOfficerId, but only the
                        // name is copied. UserId stays 0, and an id with a null name still gives
                        // one entry.
                        UserName = shiftModel.AssignedOfficer
                    }
                } : new List<Officer>(),
                StartTimezone = TimeZoneInfo.Local.Id,
                EndTimezone = TimeZoneInfo.Local.Id,
                SiteColor = siteColor
            };
        }
    }

}
