using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Windows.Input;
using Microsoft.AspNetCore.Builder;
using OfficerReports.Host;
using OfficerReports.StubApi;
using OfficerReports.ViewModels.Base;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OfficerReports.Tests;

/// <summary>
/// The stub back end on a free loopback port and the app started in the host against it; pages
/// are driven as a tap would drive them.
/// </summary>
public sealed class AppDriver : IAsyncDisposable
{
    private WebApplication _server;

    public PhoneHost Phone { get; private set; }
    public Store Store { get; private set; }
    public string DataDirectory { get; private set; }
    public string ServerUrl { get; private set; }

    public static async Task<AppDriver> Start()
    {
        var driver = new AppDriver
        {
            DataDirectory = Path.Combine(Path.GetTempPath(), "OfficerReports.Tests", Guid.NewGuid().ToString("N"))
        };
        driver.ServerUrl = $"http://127.0.0.1:{FreePort()}";
        driver._server = StubServer.Create(driver.ServerUrl);
        driver.Store = (Store)driver._server.Services.GetService(typeof(Store));
        await driver._server.StartAsync();
        Environment.SetEnvironmentVariable("OFFICERREPORTS_API_URL", driver.ServerUrl + "/");
        driver.Phone = PhoneHost.Start(driver.DataDirectory);
        return driver;
    }

    /// <summary>
    /// Closes the app and starts it again on the same phone data, as a restart does.
    /// </summary>
    public void Restart()
    {
        Phone = PhoneHost.Start(DataDirectory);
    }

    public Page CurrentPage => Phone.CurrentPage;

    public async Task<T> Page<T>() where T : Page
    {
        await Until(() => CurrentPage is T, $"page {typeof(T).Name}, showing {CurrentPage?.GetType().Name}");
        return (T)CurrentPage;
    }

    public async Task<T> ViewModel<T>() where T : class
    {
        await Until(() => CurrentPage?.BindingContext is T, $"view model {typeof(T).Name}");
        return (T)CurrentPage.BindingContext;
    }

    /// <summary>
    /// Runs a command as a tap on its button does, and waits for the view model to be idle again.
    /// </summary>
    public async Task Tap(ICommand command, object parameter = null)
    {
        Assert.True(command.CanExecute(parameter), "the command cannot run");
        if (command is CommunityToolkit.Mvvm.Input.IAsyncRelayCommand asyncCommand)
            await asyncCommand.ExecuteAsync(parameter).WaitAsync(TimeSpan.FromSeconds(30));
        else
            command.Execute(parameter);
        await Idle();
    }

    /// <summary>
    /// Waits until the current page's view model has no call under way.
    /// </summary>
    public async Task Idle()
    {
        await Task.Delay(50);
        await Until(() => CurrentPage?.BindingContext is not ViewModelBase vm || !vm.IsBusy, "the page to be idle");
    }

    public static async Task Until(Func<bool> condition, string what = "the condition", int timeoutMs = 10000)
    {
        var start = DateTime.UtcNow;
        while (!condition())
        {
            if ((DateTime.UtcNow - start).TotalMilliseconds > timeoutMs)
                Assert.Fail($"Timed out waiting for {what}");
            await Task.Delay(25);
        }
    }

    public async Task<Host.Alert> AlertContaining(string text)
    {
        await Until(() => Phone.Alerts.Any(a => (a.Message ?? string.Empty).Contains(text)), $"an alert saying '{text}'");
        return Phone.Alerts.Last(a => (a.Message ?? string.Empty).Contains(text));
    }

    public List<JsonObject> Records(string collection)
    {
        lock (Store.Sync) return Store[collection].ToList();
    }

    /// <summary>
    /// The views of a type on the current page, such as its input fields.
    /// </summary>
    public List<T> Find<T>()
    {
        var views = new List<T>();
        Helpers.ViewExtension.FindViews(CurrentPage, ref views);
        return views;
    }

    public List<Controls.Entry> Entries() => Find<Controls.Entry>();

    /// <summary>
    /// Attaches a new file with the given text through the page's first file upload control.
    /// </summary>
    public async Task<string> AttachFile(string name, string text, int control = 0)
    {
        var path = Path.Combine(DataDirectory, name);
        await File.WriteAllTextAsync(path, text);
        Phone.Picker.Files.Enqueue(path);
        var upload = Find<Controls.FileUpload>()[control];
        var count = upload.Files?.Count ?? 0;
        upload.PickFileCommand.Execute(null);
        await Until(() => upload.Files?.Count == count + 1, "the attached file");
        return path;
    }

    /// <summary>
    /// Stops the stub back end: the phone is online but cannot reach it.
    /// </summary>
    public Task StopServer() => _server.StopAsync(new CancellationTokenSource(TimeSpan.FromSeconds(2)).Token);

    public async ValueTask DisposeAsync()
    {
        // Open hub connections do not hold the next test up.
        await StopServer();
        await _server.DisposeAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(10));
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
