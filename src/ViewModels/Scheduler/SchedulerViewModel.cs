/*
 * Shows the signed-in officer's shifts. On initialize it reads the user from IUserService, fetches
 * that user's shifts by user id and role id without awaiting, and converts each one to a Schedule.
 * The entries are then numbered and the whole Schedules collection is replaced.
 */
using System.Collections.ObjectModel;
using OfficerReports.Models.Base;
using OfficerReports.Models.Scheduler;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Scheduler;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.Scheduler;

public class SchedulerViewModel : ViewModelBase
{
    #region DataMembers

    private readonly ISchedulerService _schedulerService;
    private readonly IUserService _userService;
    private ObservableCollection<Schedule> _schedules = new();

    #endregion

    #region Constructor

    public SchedulerViewModel(ISchedulerService schedulerService, IUserService userService)
    {
        _schedulerService = schedulerService;
        _userService = userService;
    }

    #endregion

    #region Properties

    public ObservableCollection<Schedule> Schedules
    {
        get => _schedules;
        set
        {
            _schedules = value;
            RaisePropertyChanged(() => Schedules);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads the officer's shifts as calendar entries, numbered from 1 by SurrogateId.
    /// </summary>
    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.View_Schedule;
        // The user is read once, before the fetch starts.
        var user = _userService.GetLoggedInUserInfo();
        CallApi(() => _schedulerService.GetShifts(user.UserId, user.RoleId), (ApiResponse response) =>
        {
            // ToSchedule is applied in response order, and the list is materialized so the
            // numbering below changes the same objects that are shown.
            var schedules = ((List<ShiftModel>)response.ProcessedData).Select(s => s.ToSchedule()).ToList();
            // Ids run 1 to n in response order: three shifts get 1, 2 and 3. Each load numbers a
            // fresh list from 1 again.
            for (var i = 0; i < schedules.Count; i++)
                schedules[i].SurrogateId = i + 1;
            Schedules = new ObservableCollection<Schedule>(schedules);
        });
        return base.InitializeAsync(query);
    }

    #endregion
}
