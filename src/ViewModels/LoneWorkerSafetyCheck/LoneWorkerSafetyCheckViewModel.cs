/*
 * Loads the logged-in user's lone worker safety check logs into a bindable collection when the
 * page is initialized. InitializeAsync sets the header title and starts the fetch. The fetch
 * builds two delegates, one that sends the request and one that stores the result, and hands both
 * to the base class's CallApi.
 */
using OfficerReports.ViewModels.Base;
using OfficerReports.Resources.Strings;
using OfficerReports.Models.Base;
using OfficerReports.Models.LoneWorkerSafetyCheck;
using OfficerReports.Services.LoneWorkerSafetyCheck;
using OfficerReports.Services.User;
using System.Collections.ObjectModel;
using OfficerReports.Helpers;

namespace OfficerReports.ViewModels.LoneWorkerSafetyCheck;

public class LoneWorkerSafetyCheckViewModel : ViewModelBase
{
    private readonly IUserService _userService;
    private readonly ILoneWorkerSafetyCheckService _loneWorkerSafetyCheckService;

    #region Ctor

    public LoneWorkerSafetyCheckViewModel(ILoneWorkerSafetyCheckService loneWorkerSafetyCheckService,
                                          IUserService userService)
    {
        _loneWorkerSafetyCheckService = loneWorkerSafetyCheckService;
        _userService = userService;
    }
    #endregion
    #region Override Methods

    /// <summary>
    /// The fetch starts before base.InitializeAsync runs. FetchLoneWorkerSafetyCheckLogs returns
    /// void, so initialization cannot await it and does not wait for the logs.
    /// </summary>
    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Lone_Worker_Safety_Check;
        FetchLoneWorkerSafetyCheckLogs();
        return base.InitializeAsync(query);
    }

    #endregion
    #region Public Properties

    private ObservableCollection<LoneWorkerSafetyCheckLogs> _loneWorkerSafetyCheckLogs;
    public ObservableCollection<LoneWorkerSafetyCheckLogs> LoneWorkerSafetyCheckLogs
    {
        get { return _loneWorkerSafetyCheckLogs; }
        set { _loneWorkerSafetyCheckLogs = value; RaisePropertyChanged(() => LoneWorkerSafetyCheckLogs); }
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// The request delegate is built here but only runs when CallApi invokes it. The result is
    /// applied only through the action delegate.
    /// </summary>
    private void FetchLoneWorkerSafetyCheckLogs()
    {
        Action<ApiResponse> action = new(async (ApiResponse response) =>
        {
            // The service must set ProcessedData to a List of LoneWorkerSafetyCheckLogs for this
            // call, or the cast throws.
            // Assigning a new collection raises PropertyChanged, so the bound list rebinds to the
            // fresh data instead of receiving item-by-item changes.
            LoneWorkerSafetyCheckLogs = new((List<LoneWorkerSafetyCheckLogs>)response.ProcessedData);
        });
        Func<Task<ApiResponse>> task = new(async () =>
        {

            // The user ID is read when the request runs, not when the delegate is created, and is
            // sent as a string.
            return await _loneWorkerSafetyCheckService.LoneWorkerSafetyCheckLogs(_userService.GetLoggedInUserInfo().UserId.ToString());
        });

        // CallApi is asked to show a loader with no title.
        CallApi(task, action, preventMultipleCall: false, loaderTitle: null, showLoader: true);
    }

    #endregion
}
