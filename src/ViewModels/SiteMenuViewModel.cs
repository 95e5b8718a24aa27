using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.Site;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.ClockInOut;
using OfficerReports.Views.Scheduler;

namespace OfficerReports.ViewModels;

public partial class SiteMenuViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IUserService _userService;
    private readonly IOneSignalNotificationService _oneSignalNotificationService;
    private readonly Dictionary<string, bool> _visibility = new();
    private ObservableCollection<SiteMenuItem> _customReports = new();

    #endregion

    #region Constructor

    public SiteMenuViewModel(IUserService userService, IOneSignalNotificationService oneSignalNotificationService)
    {
        _userService = userService;
        _oneSignalNotificationService = oneSignalNotificationService;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The site the officer works at, chosen in the site list.
    /// </summary>
    public static ClientSite Site { get; private set; }

    public static void SetSite(ClientSite site)
    {
        Site = site;
    }

    public UnreadMessageCount UnreadMessageCount { get; } = new();

    public ObservableCollection<SiteMenuItem> CustomReports
    {
        get => _customReports;
        set
        {
            _customReports = value;
            RaisePropertyChanged(() => CustomReports);
        }
    }

    public bool IsClockInOutVisible { get => Visible(); set => SetVisible(value); }
    public bool IsSchedulerVisible { get => Visible(); set => SetVisible(value); }
    public bool IsTourTrackerVisible { get => Visible(); set => SetVisible(value); }
    public bool IsDailyActivityReportVisible { get => Visible(); set => SetVisible(value); }
    public bool ShowSiteCheckOption { get => Visible(); set => SetVisible(value); }
    public bool ShowFieldInspectionOption { get => Visible(); set => SetVisible(value); }
    public bool IsIncidentReportVisible { get => Visible(); set => SetVisible(value); }
    public bool IsIncidentChecklistVisible { get => Visible(); set => SetVisible(value); }
    public bool IsMaintenanceReportVisible { get => Visible(); set => SetVisible(value); }
    public bool IsParkingViolationReportVisible { get => Visible(); set => SetVisible(value); }
    public bool IsParkingViolationSearchVisible { get => Visible(); set => SetVisible(value); }
    public bool IsPassOnLogWriteVisible { get => Visible(); set => SetVisible(value); }
    public bool IsPassOnLogReadVisible { get => Visible(); set => SetVisible(value); }
    public bool IsPolicyManualVisible { get => Visible(); set => SetVisible(value); }
    public bool IsPostOrderVisible { get => Visible(); set => SetVisible(value); }
    public bool IsTemperatureLogVisible { get => Visible(); set => SetVisible(value); }
    public bool IsTruckCheckInVisible { get => Visible(); set => SetVisible(value); }
    public bool IsTruckCheckOutVisible { get => Visible(); set => SetVisible(value); }
    public bool IsVacationRequestVisible { get => Visible(); set => SetVisible(value); }
    public bool IsVacationReviewVisible { get => Visible(); set => SetVisible(value); }
    public bool IsVisitorCheckInVisible { get => Visible(); set => SetVisible(value); }
    public bool IsVisitorCheckOutLogVisible { get => Visible(); set => SetVisible(value); }
    public bool IsLoneWorkerSafetyCheckVisible { get => Visible(); set => SetVisible(value); }
    public bool IsMessagingVisible { get => Visible(); set => SetVisible(value); }
    public bool IsIdScanVisible { get => Visible(); set => SetVisible(value); }
    public bool IsAsotLogsVisible { get => Visible(); set => SetVisible(value); }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = Site?.SiteName;
        return base.InitializeAsync(query);
    }

    public override void OnAppearing()
    {
        base.OnAppearing();
        HeaderTitle = Site?.SiteName;
        ApplySiteConfiguration();
    }

    /// <summary>
    /// Shows each item as the site's configuration says; an item the configuration leaves out is
    /// hidden. ID scan and ASOT logs have no activity id and are named by ActivityName.
    /// </summary>
    private void ApplySiteConfiguration()
    {
        var configurations = Site?.SiteMobileAppConfigurations ?? new List<ListSiteMobileAppConfigurations>();
        bool Shown(ReportType type) => configurations.Any(c => c.OfficerPortalActivityId == type && c.Show);
        bool ShownByName(string name) => configurations.Any(c => c.ActivityName == name && c.Show);

        IsClockInOutVisible = Shown(ReportType.ClockInOut);
        IsSchedulerVisible = Shown(ReportType.ViewSchedule);
        IsTourTrackerVisible = Shown(ReportType.TourTracker);
        IsDailyActivityReportVisible = Shown(ReportType.DailyActivityReport);
        ShowSiteCheckOption = Shown(ReportType.SiteCheckReport);
        ShowFieldInspectionOption = Shown(ReportType.FieldInspection);
        IsIncidentReportVisible = Shown(ReportType.IncidentReport);
        IsIncidentChecklistVisible = Shown(ReportType.IncidentChecklist);
        IsMaintenanceReportVisible = Shown(ReportType.MaintenanceReport);
        IsParkingViolationReportVisible = Shown(ReportType.ParkingViolation);
        IsParkingViolationSearchVisible = Shown(ReportType.ParkingViolationSearch);
        IsPassOnLogWriteVisible = Shown(ReportType.PassOnLogWrite);
        IsPassOnLogReadVisible = Shown(ReportType.PassOnLogRead);
        IsPolicyManualVisible = Shown(ReportType.PolicyManual);
        IsPostOrderVisible = Shown(ReportType.PostOrders);
        IsTemperatureLogVisible = Shown(ReportType.TemperatureLog);
        IsTruckCheckInVisible = Shown(ReportType.TruckCheckIn);
        IsTruckCheckOutVisible = Shown(ReportType.TruckCheckOut);
        IsVacationRequestVisible = Shown(ReportType.VacationRequest);
        IsVacationReviewVisible = Shown(ReportType.VacationReview);
        IsVisitorCheckInVisible = Shown(ReportType.VisitorCheckIn);
        IsVisitorCheckOutLogVisible = Shown(ReportType.VisitorCheckOut);
        IsLoneWorkerSafetyCheckVisible = Shown(ReportType.LoneWorkerSafetyCheck);
        IsMessagingVisible = Shown(ReportType.Messaging);
        IsIdScanVisible = ShownByName("IdScan");
        IsAsotLogsVisible = ShownByName("AsotLogs");
    }

    private bool Visible([System.Runtime.CompilerServices.CallerMemberName] string name = null)
    {
        return _visibility.TryGetValue(name!, out var visible) && visible;
    }

    private void SetVisible(bool value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
    {
        _visibility[name!] = value;
        OnPropertyChanged(name);
    }

    #endregion

    #region Commands

    [RelayCommand]
    private Task ClockInOut() => NavigationService.PushAsync(new ClockInOutView());

    [RelayCommand]
    private Task ViewScheduler() => NavigationService.PushAsync(new SchedulerView());

    [RelayCommand]
    private Task SwitchSite() => NavigationService.PopAsync();

    [RelayCommand]
    private async Task SignOut()
    {
        if (!await DialogService.Confirm(AppResource.Logout_Confirmation))
            return;

        await MenuViewModel.SignOutUser(_userService, _oneSignalNotificationService, Site?.ClientSiteId ?? 0);
    }

    #endregion

    #region Commands of pages joined by later issues

    [RelayCommand]
    private Task VacationReview() => Task.CompletedTask;

    [RelayCommand]
    private Task VisitorCheckIn() => Task.CompletedTask;

    [RelayCommand]
    private Task VisitorCheckOutLog() => Task.CompletedTask;

    [RelayCommand]
    private Task LoneWorkerSafetyCheck() => Task.CompletedTask;

    [RelayCommand]
    private Task Chat() => Task.CompletedTask;

    [RelayCommand]
    private Task IdScan() => Task.CompletedTask;

    [RelayCommand]
    private Task AsotLog() => Task.CompletedTask;

    [RelayCommand]
    private Task SosAlert() => Task.CompletedTask;

    #endregion
}
