using Microsoft.Extensions.Logging;
using OfficerReports.ApiClient;
using OfficerReports.Interfaces;
using OfficerReports.Services;
using OfficerReports.Services.ClockInOut;
using OfficerReports.Services.Connectivity;
using OfficerReports.Services.Dialog;
using OfficerReports.Services.LoneWorkerSafetyCheck;
using OfficerReports.Services.Navigation;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.Scheduler;
using OfficerReports.Services.SiteService;
using OfficerReports.Services.User;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.ClockInOut;
using OfficerReports.ViewModels.Scheduler;
using OfficerReports.ViewModels.Site;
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
        services.AddSingleton<IClockInOutService, ClockInOutService>();
        services.AddSingleton<ISchedulerService, SchedulerService>();
    }

    private static void RegisterViewModels(IServiceCollection services)
    {
        services.AddTransient<LoginViewModel>();
        services.AddTransient<ForgotUsernameViewModel>();
        services.AddTransient<MenuViewModel>();
        services.AddTransient<SiteListViewModel>();
        services.AddTransient<SiteMenuViewModel>();
        services.AddTransient<ClockInOutViewModel>();
        services.AddTransient<SchedulerViewModel>();
    }
}
