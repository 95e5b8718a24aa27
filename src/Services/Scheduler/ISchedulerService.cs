/*
 * Contract for fetching the shifts for an officer and a role.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.Scheduler;

public interface ISchedulerService
{
    Task<ApiResponse> GetShifts(int officerId, int roleId);
}
