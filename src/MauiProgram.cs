/*
 * Builds the MAUI app at startup. Realm's module initializer runs first, then a builder is created
 * for App, every service is registered as a singleton and every view model as a transient, and the
 * built app is returned. Singletons give one shared instance for the app's life, while transients
 * give a new instance on each request. FileUpload asks App.ServiceProvider for
 * IFileStorageService, which this file maps to FileStorageService.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.ApiClient;
using OfficerReports.Interfaces;
using OfficerReports.Services;
using OfficerReports.Services.ClockInOut;
using OfficerReports.Services.Chat;
using OfficerReports.Services.Connectivity;
using OfficerReports.Services.DailyActivityReport;
using OfficerReports.Services.FieldInspection;
using OfficerReports.Services.LocationService;
using OfficerReports.Services.MaintenanceReport;
using OfficerReports.Services.OfflineBrowsing;
using OfficerReports.Services.ParkingViolation;
using OfficerReports.Services.SiteCheckReport;
using OfficerReports.Services.Storage;
using OfficerReports.Services.Dialog;
using OfficerReports.Services.LoneWorkerSafetyCheck;
using OfficerReports.Services.Navigation;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.PassOnLog;
using OfficerReports.Services.PolicyManual;
using OfficerReports.Services.PostOrder;
using OfficerReports.Services.Scheduler;
using OfficerReports.Services.SiteService;
using OfficerReports.Services.TourTracker;
using OfficerReports.Services.TruckCheckInOut;
using OfficerReports.Services.VisitorCheckInOut;
using OfficerReports.Services.User;
using OfficerReports.Services.Vacation;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.Chat;
using OfficerReports.ViewModels.DailyActivityReport;
using OfficerReports.ViewModels.FieldInspection;
using OfficerReports.ViewModels.MaintenanceReport;
using OfficerReports.ViewModels.ParkingViolation;
using OfficerReports.ViewModels.SiteCheckReport;
using OfficerReports.ViewModels.PolicyManual;
using OfficerReports.ViewModels.PostOrder;
using OfficerReports.ViewModels.LoneWorkerSafetyCheck;
using OfficerReports.ViewModels.PassOnLog;
using OfficerReports.ViewModels.ClockInOut;
using OfficerReports.ViewModels.Scheduler;
using OfficerReports.ViewModels.Site;
using OfficerReports.ViewModels.TagManager;
using OfficerReports.ViewModels.TourTracker;
using OfficerReports.ViewModels.TruckCheckInOut;
using OfficerReports.ViewModels.VisitorCheckInOut;
using OfficerReports.ViewModels.User;
using OfficerReports.ViewModels.Vacation;
using OfficerReports.Services.Incident;
using OfficerReports.Services.TemperatureLog;
using OfficerReports.ViewModels.CustomReport;
using OfficerReports.ViewModels.Incident;
using OfficerReports.ViewModels.TemperatureLog;
using OfficerReports.Services.Asot;
using OfficerReports.Services.SosAlert;
using OfficerReports.ViewModels.IdScan;

namespace OfficerReports;

public static class MauiProgram
{
    /// <summary>
    /// Registrations must be in the collection before Build, because the built provider reads the
    /// collection at that point.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        // Runs before the builder exists, so Realm is set up before any registered type can be
        // created.
        RealmModuleInitializer.Initialize();

        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        // Each type is registered once, so the order of these two calls does not affect what is
        // resolved.
        RegisterServices(builder.Services);
        RegisterViewModels(builder.Services);

        return builder.Build();
    }

    /// <summary>
    /// Each interface is mapped to one class as a singleton, so the first request creates it and
    /// every later request, from any view model, gets that same instance with whatever state it
    /// holds.
    /// </summary>
    private static void RegisterServices(IServiceCollection services)
    {
        // Registered under its own class rather than an interface, so code must ask for
        // HttpsClientHandlerService itself.
        services.AddSingleton<HttpsClientHandlerService>();
        services.AddSingleton<IRestApiClient, RestApiClient>();
        services.AddSingleton<INetworkUtility, NetworkUtility>();
        services.AddSingleton<IDialogService, DialogService>();
        services.AddSingleton<INavigationService, NavigationService>();
        services.AddSingleton<ILoggerConfigurator, LoggerConfigurator>();
        services.AddSingleton<IUserService, UserService>();
        services.AddSingleton<IForgotService, ForgotService>();
        services.AddSingleton<ISiteService, SiteService>();
        // Lone worker safety checks have two services, this notification one and
        // ILoneWorkerSafetyCheckService further down, each its own singleton.
        services.AddSingleton<ILoneWorkerSafetyCheckNotificationService, LoneWorkerSafetyCheckNotificationService>();
        services.AddSingleton<IOneSignalNotificationService, OneSignalNotificationService>();
        // FileUpload resolves this interface through App.ServiceProvider when it saves a picked
        // file to the cache.
        services.AddSingleton<IFileStorageService, FileStorageService>();
        services.AddSingleton<IAzureStorageService, AzureStorageService>();
        services.AddSingleton<IDataSyncService, DataSyncService>();
        services.AddSingleton<ILocationService, LocationService>();
        services.AddSingleton<IDailyActivityReportService, DailyActivityReportService>();
        services.AddSingleton<ISiteCheckReportService, SiteCheckReportService>();
        services.AddSingleton<IFieldInspectionService, FieldInspectionService>();
        services.AddSingleton<IMaintenanceReportService, MaintenanceReportService>();
        services.AddSingleton<IPolicyManualService, PolicyManualService>();
        services.AddSingleton<IPostOrderService, PostOrderService>();
        services.AddSingleton<ITourTrackerService, TourTrackerService>();
        // As a singleton, one ISignalRClient instance is shared by every consumer.
        services.AddSingleton<ISignalRClient, SignalRClient>();
        services.AddSingleton<ILoneWorkerSafetyCheckService, LoneWorkerSafetyCheckService>();
        services.AddSingleton<ITruckCheckInOutService, TruckCheckInOutService>();
        services.AddSingleton<IVisitorCheckInOutService, VisitorCheckInOutService>();
        services.AddSingleton<IParkingViolationService, ParkingViolationService>();
        services.AddSingleton<IPassOnLogService, PassOnLogService>();
        services.AddSingleton<IVacationService, VacationService>();
        services.AddSingleton<IIncidentReportService, IncidentReportService>();
        services.AddSingleton<ITemperatureLogService, TemperatureLogService>();
        services.AddSingleton<ICustomReportService, CustomReportService>();
        services.AddSingleton<IAsotService, AsotService>();
        services.AddSingleton<ISosAlertService, SosAlertService>();
        services.AddSingleton<IClockInOutService, ClockInOutService>();
        services.AddSingleton<ISchedulerService, SchedulerService>();
        services.AddSingleton<IMessagingService, MessagingService>();
        // IPlatformServices declares ShowToast; PlatformServices is the class that answers it.
        services.AddSingleton<IPlatformServices, PlatformServices>();
    }

    /// <summary>
    /// Transient: each request builds a new view model, so nothing a page entered earlier carries
    /// over to the next time it is opened through the container.
    /// </summary>
    private static void RegisterViewModels(IServiceCollection services)
    {
        // Sign-in and account recovery.
        services.AddTransient<LoginViewModel>();
        services.AddTransient<ForgotUsernameViewModel>();
        // Menu, site list and site menu.
        services.AddTransient<MenuViewModel>();
        services.AddTransient<SiteListViewModel>();
        services.AddTransient<SiteMenuViewModel>();
        // Report forms, one view model each.
        services.AddTransient<DailyActivityReportViewModel>();
        services.AddTransient<SiteCheckReportViewModel>();
        services.AddTransient<FieldInspectionViewModel>();
        services.AddTransient<MaintenanceReportViewModel>();
        // Policy manual list and detail, then post orders.
        services.AddTransient<PolicyManualViewModel>();
        services.AddTransient<PolicyManualDetailViewModel>();
        services.AddTransient<PostOrderViewModel>();
        // Tour and tag screens: site tour stops, tag manager, reader, writer and tour tracker.
        services.AddTransient<SiteTourStopListViewModel>();
        services.AddTransient<TagManagerViewModel>();
        services.AddTransient<TagReaderViewModel>();
        services.AddTransient<TagWriterViewModel>();
        services.AddTransient<TourTrackerViewModel>();
        services.AddTransient<LoneWorkerSafetyCheckViewModel>();
        // Truck and visitor check-in and check-out; visitor check-out also has a detail view
        // model.
        services.AddTransient<TruckCheckInViewModel>();
        services.AddTransient<TruckCheckOutViewModel>();
        services.AddTransient<VisitorCheckInViewModel>();
        services.AddTransient<VisitorCheckOutViewModel>();
        services.AddTransient<VisitorCheckOutDetailViewModel>();
        // Parking violations: report, search, search results and details.
        services.AddTransient<ParkingViolationReportViewModel>();
        services.AddTransient<ParkingViolationSearchViewModel>();
        services.AddTransient<ParkingViolationSearchResultViewModel>();
        services.AddTransient<ParkingViolationDetailsViewModel>();
        // Pass-on log: write, read and detail.
        services.AddTransient<PassOnLogReportViewModel>();
        services.AddTransient<PassOnLogReadViewModel>();
        services.AddTransient<PassOnLogDetailViewModel>();
        // Vacation request and review.
        services.AddTransient<VacationRequestViewModel>();
        services.AddTransient<VacationReviewViewModel>();
        // The remaining forms and tools, ending with clock in and out, the scheduler and chat
        // groups.
        services.AddTransient<IncidentReportViewModel>();
        services.AddTransient<IncidentChecklistViewModel>();
        services.AddTransient<TemperatureLogViewModel>();
        services.AddTransient<CustomReportViewModel>();
        services.AddTransient<IdScanViewModel>();
        services.AddTransient<AsotLogViewModel>();
        services.AddTransient<ClockInOutViewModel>();
        services.AddTransient<SchedulerViewModel>();
        services.AddTransient<ChatGroupsViewModel>();
    }
}
