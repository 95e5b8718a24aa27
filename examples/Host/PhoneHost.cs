using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace OfficerReports.Host;

/// <summary>
/// An alert the app showed, and what the officer answered.
/// </summary>
public record Alert(string Title, string Message, bool Answer);

/// <summary>
/// The phone platform's part: installs the MAUI Essentials this app uses, starts the app, opens its
/// window and shows its pages (appearing, alerts). Alerts are answered with ConfirmAnswer.
/// </summary>
public class PhoneHost
{
    private static readonly HostDispatcher Dispatcher = new();
    private readonly List<Alert> _alerts = new();

    private PhoneHost()
    {
    }

    public MauiApp MauiApp { get; private set; }
    public Application App { get; private set; }
    public Window Window { get; private set; }
    public HostConnectivity Connectivity { get; } = new();
    public HostGeolocation Geolocation { get; } = new();
    public HostPicker Picker { get; } = new();
    public HostLauncher Launcher { get; } = new();

    /// <summary>
    /// What the officer answers to the next confirmations (true: yes / OK).
    /// </summary>
    public bool ConfirmAnswer { get; set; } = true;

    public IReadOnlyList<Alert> Alerts
    {
        get { lock (_alerts) return _alerts.ToList(); }
    }

    public IServiceProvider Services => MauiApp.Services;

    /// <summary>
    /// The page on top of the window's navigation stack.
    /// </summary>
    public Page CurrentPage => Window.Page is NavigationPage navigation ? navigation.CurrentPage : Window.Page;

    /// <summary>
    /// Starts the app with its data (preferences, Realm file) kept under dataDirectory.
    /// </summary>
    public static PhoneHost Start(string dataDirectory)
    {
        var host = new PhoneHost();
        Directory.CreateDirectory(dataDirectory);
        DispatcherProvider.SetCurrent(Dispatcher);
        SetMainThread();
        SetImplementation(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataDirectory, "preferences.json")));
        SetImplementation(typeof(Microsoft.Maui.Networking.Connectivity), "SetCurrent", host.Connectivity);
        SetImplementation(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        SetImplementation(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        SetImplementation(typeof(FileSystem), "SetCurrent", new HostFileSystem(dataDirectory));
        SetImplementation(typeof(Microsoft.Maui.Devices.Sensors.Geolocation), "SetDefault", host.Geolocation);
        SetImplementation(typeof(FilePicker), "SetDefault", host.Picker);
        SetImplementation(typeof(MediaPicker), "SetDefault", host.Picker);
        SetImplementation(typeof(Microsoft.Maui.ApplicationModel.Launcher), "SetDefault", host.Launcher);

        // A new process: the SDKs start fresh and Realm reads its file again.
        Realms.Realm.ResetInstances();
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Reset();
        OneSignalSDK.DotNet.OneSignal.ResetForNewProcess();
        Plugin.NFC.CrossNFC.ResetForNewProcess();

        host.MauiApp = MauiProgram.CreateMauiApp();
        host.App = (Application)host.MauiApp.Services.GetRequiredService<IApplication>();
        host.OpenWindow();
        return host;
    }

    private void OpenWindow()
    {
        Window = (Window)((IApplication)App).CreateWindow(null);

        var context = new MauiContext(AlertServices());
        var windowHandler = new HostElementHandler<IWindow>();
        windowHandler.SetMauiContext(context);
        Window.Handler = windowHandler;

        // The window lets go of its alerts when its page changes and takes the new page as its
        // child afterwards: the new root is shown once it is attached.
        Window.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName != nameof(Window.Page))
                return;
            var root = Window.Page;
            void Attached(object sender, EventArgs args)
            {
                root.ParentChanged -= Attached;
                ShowRoot();
            }
            root.ParentChanged += Attached;
        };
        ShowRoot();
    }

    /// <summary>
    /// A new root page: the platform attaches it, subscribes the window's alerts and shows it.
    /// </summary>
    private void ShowRoot()
    {
        var root = Window.Page;
        SubscribeAlerts();
        SetPlatformEnabled(root);

        // Pushed is not raised without a platform handler (the page itself sends Appearing); a page
        // joins the stack as a child, and is enabled then so its own alerts are shown.
        if (root is NavigationPage navigation)
            navigation.ChildAdded += (_, e) => SetPlatformEnabled((VisualElement)e.Element);
        CurrentPage.SendAppearing();
    }

    /// <summary>
    /// The window shows the alerts of its pages through the platform's alert dialog.
    /// </summary>
    private void SubscribeAlerts()
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var alertManager = typeof(Window).GetProperty("AlertManager", flags)!.GetValue(Window)!;
        if (alertManager.GetType().GetProperty("Subscription", flags)!.GetValue(alertManager) == null)
            alertManager.GetType().GetMethod("Subscribe", flags)!.Invoke(alertManager, null);
    }

    private static void SetPlatformEnabled(VisualElement element)
    {
        typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!
            .SetValue(element, true);
    }

    /// <summary>
    /// The app's services with the platform's alert dialog: it records each alert and answers it.
    /// </summary>
    private IServiceProvider AlertServices()
    {
        var services = new ServiceCollection();
        services.AddKeyedSingleton<Func<Page, AlertArguments, Task<bool>>>("Microsoft.Maui.Controls.DisplayAlert",
            (_, _) => (_, args) =>
            {
                var answer = args.Cancel == null || ConfirmAnswer;
                lock (_alerts) _alerts.Add(new Alert(args.Title, args.Message, answer));
                return Task.FromResult(answer);
            });
        services.AddKeyedSingleton<Func<Page, ActionSheetArguments, Task<string>>>("Microsoft.Maui.Controls.DisplayActionSheet",
            (_, _) => (_, args) => Task.FromResult(ActionSheetAnswer?.Invoke(args.Title, args.Buttons.ToList())));
        var own = services.BuildServiceProvider();
        return new CombinedServiceProvider(own, MauiApp.Services);
    }

    /// <summary>
    /// Picks the button of an action sheet (title, buttons): null cancels it.
    /// </summary>
    public Func<string, List<string>, string> ActionSheetAnswer { get; set; }

    private static void SetMainThread()
    {
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { (Func<bool>)(() => true), (Action<Action>)(action => action()) });
    }

    private static void SetImplementation(Type type, string method, object implementation)
    {
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, new[] { implementation });
    }

    private class HostElementHandler<T> : ElementHandler<T, object> where T : class, IElement
    {
        public HostElementHandler() : base(new PropertyMapper<T, HostElementHandler<T>>())
        {
        }

        protected override object CreatePlatformElement() => new();
    }

    /// <summary>
    /// The platform's services first, then the app's.
    /// </summary>
    private class CombinedServiceProvider : IServiceProvider, IKeyedServiceProvider
    {
        private readonly IServiceProvider _first;
        private readonly IServiceProvider _second;

        public CombinedServiceProvider(IServiceProvider first, IServiceProvider second)
        {
            _first = first;
            _second = second;
        }

        public object GetService(Type serviceType) => _first.GetService(serviceType) ?? _second.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) =>
            ((IKeyedServiceProvider)_first).GetKeyedService(serviceType, serviceKey) ?? (_second as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType}");
    }
}
