using OfficerReports.Models.Base;
using OfficerReports.Models.Scheduler;
using OfficerReports.Models.Shifts;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.Scheduler;

/// <summary>
/// The shifts an officer sees: their own (ScheduleRequest) and the open shifts of their role
/// (GetShiftsByRole), as a List of ShiftModel in ProcessedData.
/// </summary>
public class SchedulerService : ApiBaseService, ISchedulerService
{
    public async Task<ApiResponse> GetShifts(int officerId, int roleId)
    {
        var response = await ApiClient.Post<ScheduleRequest, ApiResponse>("Shift/GetSchedules",
            new ScheduleRequest { CurrentTimeZone = TimeZoneInfo.Local.Id, OfficersIdArray = new[] { officerId } });
        if (!response.IsSuccess)
            return response;

        var openShifts = await ApiClient.Post<GetShiftsByRole, ApiResponse>("Shift/GetShiftsByRole", new GetShiftsByRole { RoleId = roleId });
        if (!openShifts.IsSuccess)
            return openShifts;

        response.ProcessedData = response.GetApiDataList<ShiftModel>().Concat(openShifts.GetApiDataList<ShiftModel>()).ToList();
        return response;
    }
}
