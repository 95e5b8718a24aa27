using Microsoft.Extensions.Logging;
using OfficerReports.ApiClient;
using OfficerReports.Interfaces;
using OfficerReports.Services;
using OfficerReports.Services.Chat;
using OfficerReports.Services.Connectivity;
using OfficerReports.Services.DailyActivityReport;
using OfficerReports.Services.FieldInspection;
using OfficerReports.Services.LocationService;
using OfficerReports.Services.MaintenanceReport;
using OfficerReports.Services.OfflineBrowsing;
using OfficerReports.Services.SiteCheckReport;
using OfficerReports.Services.Storage;
using OfficerReports.Services.Dialog;
using OfficerReports.Services.LoneWorkerSafetyCheck;
using OfficerReports.Services.Navigation;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.PolicyManual;
using OfficerReports.Services.PostOrder;
using OfficerReports.Services.SiteService;
using OfficerReports.Services.TourTracker;
using OfficerReports.Services.User;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.Chat;
using OfficerReports.ViewModels.DailyActivityReport;
using OfficerReports.ViewModels.FieldInspection;
using OfficerReports.ViewModels.MaintenanceReport;
using OfficerReports.ViewModels.SiteCheckReport;
using OfficerReports.ViewModels.PolicyManual;
using OfficerReports.ViewModels.PostOrder;
using OfficerReports.ViewModels.LoneWorkerSafetyCheck;
using OfficerReports.ViewModels.Site;
using OfficerReports.ViewModels.TagManager;
using OfficerReports.ViewModels.TourTracker;
using OfficerReports.ViewModels.User;

namespace OfficerReports;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        RegisterServices(builder.Services);
        RegisterViewModels(builder.Services);

        return builder.Build();
    }

    private static void RegisterServices(IServiceCollection services)
    {
        services.AddSingleton<HttpsClientHandlerService>();
        services.AddSingleton<IRestApiClient, RestApiClient>();
        services.AddSingleton<INetworkUtility, NetworkUtility>();
        services.AddSingleton<IDialogService, DialogService>();
        services.AddSingleton<INavigationService, NavigationService>();
        services.AddSingleton<ILoggerConfigurator, LoggerConfigurator>();
        services.AddSingleton<IUserService, UserService>();
        services.AddSingleton<IForgotService, ForgotService>();
        services.AddSingleton<ISiteService, SiteService>();
        services.AddSingleton<ILoneWorkerSafetyCheckNotificationService, LoneWorkerSafetyCheckNotificationService>();
        services.AddSingleton<IOneSignalNotificationService, OneSignalNotificationService>();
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
        services.AddSingleton<ISignalRClient, SignalRClient>();
        services.AddSingleton<ILoneWorkerSafetyCheckService, LoneWorkerSafetyCheckService>();
        services.AddSingleton<IMessagingService, MessagingService>();
        services.AddSingleton<IPlatformServices, PlatformServices>();
    }

    private static void RegisterViewModels(IServiceCollection services)
    {
        services.AddTransient<LoginViewModel>();
        services.AddTransient<ForgotUsernameViewModel>();
        services.AddTransient<MenuViewModel>();
        services.AddTransient<SiteListViewModel>();
        services.AddTransient<SiteMenuViewModel>();
        services.AddTransient<DailyActivityReportViewModel>();
        services.AddTransient<SiteCheckReportViewModel>();
        services.AddTransient<FieldInspectionViewModel>();
        services.AddTransient<MaintenanceReportViewModel>();
        services.AddTransient<PolicyManualViewModel>();
        services.AddTransient<PolicyManualDetailViewModel>();
        services.AddTransient<PostOrderViewModel>();
        services.AddTransient<SiteTourStopListViewModel>();
        services.AddTransient<TagManagerViewModel>();
        services.AddTransient<TagReaderViewModel>();
        services.AddTransient<TagWriterViewModel>();
        services.AddTransient<TourTrackerViewModel>();
        services.AddTransient<LoneWorkerSafetyCheckViewModel>();
        services.AddTransient<ChatGroupsViewModel>();
    }
}
