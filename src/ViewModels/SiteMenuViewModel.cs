using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using OfficerReports.ApiClient;
using OfficerReports.Models.Chat;
using OfficerReports.Models.Site;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.LoneWorkerSafetyCheck;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.DailyActivityReport;
using OfficerReports.Views.FieldInspection;
using OfficerReports.Views.MaintenanceReport;
using OfficerReports.Views.SiteCheckReport;
using OfficerReports.Views.PolicyManual;
using OfficerReports.Views.PostOrder;
using OfficerReports.Views.TourTracker;
using OfficerReports.Views.LoneWorkerSafetyCheck;
using OfficerReports.Views.TruckCheckInOut;
using OfficerReports.Views.VisitorCheckInOut;
using OfficerReports.Views.ParkingViolation;
using OfficerReports.Views.PassOnLog;
using OfficerReports.Views.Vacation;
using OfficerReports.Interfaces;
using OfficerReports.Views.CustomReport;
using OfficerReports.Views.Incident;
using OfficerReports.Views.TemperatureLog;
using OfficerReports.Services.Asot;
using OfficerReports.Services.SosAlert;
using OfficerReports.Views;
using OfficerReports.Views.IdScan;
using OfficerReports.Views.ClockInOut;
using OfficerReports.Views.Scheduler;
using OfficerReports.Views.Chat;

namespace OfficerReports.ViewModels;

public partial class SiteMenuViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IUserService _userService;
    private readonly IOneSignalNotificationService _oneSignalNotificationService;
    private readonly ILoneWorkerSafetyCheckNotificationService _loneWorkerSafetyCheckNotificationService;
    private readonly ISignalRClient _signalRClient;
    private bool _isSiteOpened;
    /// <summary>
    /// Backing store for the Is...Visible properties, keyed by property name. A name with no entry
    /// reads as hidden.
    /// </summary>
    private readonly Dictionary<string, bool> _visibility = new();
    private ObservableCollection<SiteMenuItem> _customReports = new();
    /// <summary>
    /// Unread count per chat group id. The badge shows the sum over all groups.
    /// </summary>
    private readonly Dictionary<int, int> _unreadMessages = new();
    /// <summary>
    /// Null while no chat page is open, so every message then counts as unread.
    /// </summary>
    private int? _openChatGroupId;

    #endregion

    #region Constructor

    public SiteMenuViewModel(IUserService userService, IOneSignalNotificationService oneSignalNotificationService,
        ILoneWorkerSafetyCheckNotificationService loneWorkerSafetyCheckNotificationService, ISignalRClient signalRClient)
    {
        _userService = userService;
        _oneSignalNotificationService = oneSignalNotificationService;
        _loneWorkerSafetyCheckNotificationService = loneWorkerSafetyCheckNotificationService;
        _signalRClient = signalRClient;
        // The handler reaches the view model through r rather than capturing this, so the weak
        // registration does not keep the view model alive.
        WeakReferenceMessenger.Default.Register<SiteMenuViewModel, ValueChangedMessage<ChatGroup>>(this, (r, m) => r.OnChatGroupOpened(m.Value));
    }

    #endregion

    #region Properties

    /// <summary>
    /// The site the officer works at, chosen in the site list.
    /// </summary>
    public static ClientSite Site { get; private set; }

    /// <summary>
    /// Site is static, so the tour tracker and other pages read the same site through
    /// SiteMenuViewModel.Site. A new value replaces it for all of them.
    /// </summary>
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

    /// <summary>
    /// Each getter and setter passes its own name through CallerMemberName, so the dictionary key
    /// and the raised property name always match the property's name. Renaming one also renames its
    /// binding target.
    /// </summary>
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
        // Runs before the checks below, which read IsAsotLogsVisible and IsMessagingVisible. It is
        // applied on every appearance, so the menu follows the current Site's configurations.
        ApplySiteConfiguration();
        // The site is set once the page is made, so its settings are fetched when it first shows.
        if (!_isSiteOpened && Site != null)
        {
            // Set before the calls start so another appearance does not start them again. Nothing
            // here sets it back, so this instance loads a site's data only once.
            _isSiteOpened = true;
            _ = InitLoneWorkerSafetyCheck(Site.ClientSiteId);
            _ = LoadCustomReports(Site.ClientSiteId);
            if (IsAsotLogsVisible)
                App.ServiceProvider.GetRequiredService<IAsotService>().Init(_signalRClient, App.ServiceProvider.GetRequiredService<INetworkUtility>());
            if (IsMessagingVisible)
            {
                // Chat messages arrive over the hub while the chat is closed, for the unread badge.
                _signalRClient.OnMessageReceived += OnChatMessageReceived;
                _signalRClient.Connect(null);
            }
        }
    }

    /// <summary>
    /// Lists the site's custom reports under the Reports option, which shows once there are any.
    /// </summary>
    private Task LoadCustomReports(int clientSiteId)
    {
        var customReportService = App.ServiceProvider.GetRequiredService<ICustomReportService>();
        // Started without being awaited from OnAppearing. The list is replaced as a whole, which
        // raises the change its binding needs.
        return CallApi(() => customReportService.GetCustomReports(clientSiteId),
            response => CustomReports = new ObservableCollection<SiteMenuItem>((List<SiteMenuItem>)response.ProcessedData),
            preventMultipleCall: false, showLoader: false);
    }

    /// <summary>
    /// A message of a group that is not open counts as unread until the group is opened.
    /// </summary>
    private void OnChatMessageReceived(object sender, Message message)
    {
        // An int compared with a null open id is never equal, so with no chat open every message
        // is counted.
        if (message.ChatGroupId == _openChatGroupId)
            return;
        // A group not yet in the dictionary starts at 0, so its first message makes it 1.
        _unreadMessages[message.ChatGroupId] = _unreadMessages.GetValueOrDefault(message.ChatGroupId) + 1;
        // For example, 2 unread in group 3 and 1 in group 7 give a badge of 3.
        UnreadMessageCount.UnreadMessagesCount = _unreadMessages.Values.Sum();
    }

    /// <summary>
    /// The chat page tells which group it shows (null once it is closed).
    /// </summary>
    private void OnChatGroupOpened(ChatGroup chatGroup)
    {
        // Set even when null, so closing the chat makes later messages count again.
        _openChatGroupId = chatGroup?.ChatGroupId;
        // Remove is false when the group had no unread messages, and the badge is then left as it
        // is.
        if (chatGroup != null && _unreadMessages.Remove(chatGroup.ChatGroupId))
            UnreadMessageCount.UnreadMessagesCount = _unreadMessages.Values.Sum();
    }

    /// <summary>
    /// Fetches the site's lone worker safety check settings; when enabled, the hub connection the
    /// late alerts are sent over is opened.
    /// </summary>
    private async Task InitLoneWorkerSafetyCheck(int clientSiteId)
    {
        var settings = await _loneWorkerSafetyCheckNotificationService.LoneWorkerSafetyCheckSettings(clientSiteId);
        // Connects only when enabled. Init below is called either way, with disabled settings too.
        if (settings.IsEnabled)
            _signalRClient.Connect(null);
        _loneWorkerSafetyCheckNotificationService.Init(_signalRClient, settings);
    }

    /// <summary>
    /// Shows each item as the site's configuration says; an item the configuration leaves out is
    /// hidden. ID scan and ASOT logs have no activity id and are named by ActivityName.
    /// </summary>
    private void ApplySiteConfiguration()
    {
        // No site or no configurations gives an empty list, which hides every item.
        var configurations = Site?.SiteMobileAppConfigurations ?? new List<ListSiteMobileAppConfigurations>();
        // One entry with Show set is enough, even if another entry for the same activity has it
        // cleared.
        bool Shown(ReportType type) => configurations.Any(c => c.OfficerPortalActivityId == type && c.Show);
        // The name must match exactly, case included.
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
        // A property never set reads false.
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
    private Task DailyActivityReport() => NavigationService.PushAsync(new DailyActivityReportView());

    [RelayCommand]
    private Task SiteCheckReport() => NavigationService.PushAsync(new SiteCheckReportView());

    [RelayCommand]
    private Task FieldInspection() => NavigationService.PushAsync(new FieldInspectionView());

    [RelayCommand]
    private Task MaintenanceReport() => NavigationService.PushAsync(new MaintenanceReportView());

    [RelayCommand]
    private Task SwitchSite()
    {
        // Destroy is called whether or not Init ran for this site, since Init happens only on
        // appearance when ASOT logs are shown.
        App.ServiceProvider.GetRequiredService<IAsotService>().Destroy();
        return NavigationService.PopAsync();
    }

    [RelayCommand]
    private Task PolicyManual() => NavigationService.PushAsync(new PolicyManualView());

    [RelayCommand]
    private Task PostOrder() => NavigationService.PushAsync(new PostOrderView());

    [RelayCommand]
    private Task TourTracker() => NavigationService.PushAsync(new TourTrackerView());

    [RelayCommand]
    private Task TruckCheckIn() => NavigationService.PushAsync(new TruckCheckInView());

    [RelayCommand]
    private Task TruckCheckOut() => NavigationService.PushAsync(new TruckCheckOutView());

    [RelayCommand]
    private Task ParkingViolationReport() => NavigationService.PushAsync(new ParkingViolationReportView());

    [RelayCommand]
    private Task ParkingViolationSearch() => NavigationService.PushAsync(new ParkingViolationSearchView());

    [RelayCommand]
    private Task PassOnLogWrite() => NavigationService.PushAsync(new PassOnLogReportView());

    [RelayCommand]
    private Task PassOnLogRead() => NavigationService.PushAsync(new PassOnLogReadView());

    [RelayCommand]
    private Task IncidentReport() => NavigationService.PushAsync(new IncidentReportView());

    [RelayCommand]
    private Task IncidentChecklist() => NavigationService.PushAsync(new IncidentChecklistView());

    [RelayCommand]
    private Task TemperatureLog() => NavigationService.PushAsync(new TemperatureLogView());

    [RelayCommand]
    private Task CustomReport(SiteMenuItem report) => NavigationService.PushAsync(new CustomReportView(report));

    [RelayCommand]
    private Task ClockInOut() => NavigationService.PushAsync(new ClockInOutView());

    [RelayCommand]
    private Task ViewScheduler() => NavigationService.PushAsync(new SchedulerView());

    [RelayCommand]
    private async Task SignOut()
    {
        if (!await DialogService.Confirm(AppResource.Logout_Confirmation))
            return;

        // With no site, 0 is passed as the site id.
        await MenuViewModel.SignOutUser(_userService, _oneSignalNotificationService, Site?.ClientSiteId ?? 0);
    }

    [RelayCommand]
    private Task VacationRequest() => NavigationService.PushAsync(new VacationRequestView());

    [RelayCommand]
    private Task VacationReview() => NavigationService.PushAsync(new VacationReviewView());

    [RelayCommand]
    private Task VisitorCheckIn() => NavigationService.PushAsync(new VisitorCheckInView());

    [RelayCommand]
    private Task VisitorCheckOutLog() => NavigationService.PushAsync(new VisitorCheckOutView());

    [RelayCommand]
    private Task LoneWorkerSafetyCheck() => NavigationService.PushAsync(new LoneWorkerSafetyCheckView());

    [RelayCommand]
    private Task Chat() => NavigationService.PushAsync(new ChatGroupsView());

    [RelayCommand]
    private Task IdScan() => NavigationService.PushAsync(new IdScanView());

    [RelayCommand]
    private Task AsotLog() => NavigationService.PushAsync(new AsotLogView());

    /// <summary>
    /// Once the officer confirms, sends the site's SOS alert with the phone's position (kept to be
    /// sent when offline).
    /// </summary>
    [RelayCommand]
    private async Task SosAlert()
    {
        if (!await DialogService.Confirm(AppResource.Sos_Alert_Confirmation))
            return;

        var sosAlertService = App.ServiceProvider.GetRequiredService<ISosAlertService>();
        // A cached response means the alert is kept to be sent later. In that case its own message
        // is shown instead of the sent text.
        await CallApi(() => sosAlertService.SendSosAlert(Site.ClientSiteId),
            response => DialogService.ShowMessage(AppResource.Sos, response.IsCached ? response.Message : AppResource.Sos_Alert_Sent));
    }

    #endregion
}
