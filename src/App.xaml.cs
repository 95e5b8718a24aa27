using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.OfflineBrowsing;
using OfficerReports.Services.User;
using OfficerReports.Views;

namespace OfficerReports;

public partial class App : Application
{
    public App(IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
        InitializeComponent();
        serviceProvider.GetRequiredService<IOneSignalNotificationService>().Initialize();
        serviceProvider.GetRequiredService<IDataSyncService>().Start();
    }

    /// <summary>
    /// The app's services, for the classes the container does not create.
    /// </summary>
    public static IServiceProvider ServiceProvider { get; private set; }

    /// <summary>
    /// Opens on the menu when a signed-in officer is remembered, else on the sign-in page.
    /// </summary>
    protected override Window CreateWindow(IActivationState activationState)
    {
        var userService = ServiceProvider.GetRequiredService<IUserService>();
        var user = userService.GetLoggedInUserInfo();
        Page startPage;
        if (user == null)
        {
            startPage = new LoginView();
        }
        else
        {
            MimicDataManager.MimicData = user.MimicData;
            ServiceProvider.GetRequiredService<ILoggerConfigurator>().ConfigureLogging(user);
            ServiceProvider.GetRequiredService<IOneSignalNotificationService>().Login(user);
            startPage = new MenuView(user, userService.IsTagManagerAvailable);
        }

        return new Window(new NavigationPage(startPage));
    }
}
