/*
 * Requests or checks the schedule-exact-alarm permission, and each call returns a bool.
 */
namespace OfficerReports.Interfaces;

public interface IPermissionsHelper
{
    bool RequestScheduleExactAlarmPermission();
    bool PlatformCheckScheduleExactAlarmPermission();
}
