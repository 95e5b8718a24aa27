/*
 * Stands in for the phone's platform services inside a desktop process. It provides a dispatcher
 * that runs work inline, preferences saved as a JSON file, a network state that can be switched,
 * fixed device and display details, folders under a given root, a settable position, pickers fed
 * from a queue, and a launcher that only records URIs. Test code steers these through their public
 * members (Online, Location, Files, Opened) and reads back what the app did. Each class keeps its
 * own state and shares nothing with the others.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace OfficerReports.Host;

/// <summary>
/// The UI thread of this phone: work is run at once on the caller's thread.
/// </summary>
public class HostDispatcher : IDispatcher, IDispatcherProvider
{
    /// <summary>
    /// False tells callers they may run work directly without marshalling it, which matches
    /// Dispatch running the action on the calling thread.
    /// </summary>
    public bool IsDispatchRequired => false;

    public bool Dispatch(Action action)
    {
        // The action runs synchronously before true is returned, so any exception it throws
        // reaches the caller of Dispatch.
        action();
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        // The action runs later as a continuation of the delay task, not on the caller's thread,
        // and true is returned at once, before it has run.
        Task.Delay(delay).ContinueWith(_ => action());
        return true;
    }

    public IDispatcherTimer CreateTimer() => new HostTimer();

    public IDispatcher GetForCurrentThread() => this;

    /// <summary>
    /// Ticks come from a System.Threading.Timer, so Tick handlers run on pool threads rather than
    /// on the thread that called Start.
    /// </summary>
    private class HostTimer : IDispatcherTimer
    {
        private Timer _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        /// <summary>
        /// Whether the timer is running depends only on whether a timer object exists, and Stop
        /// clears it.
        /// </summary>
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        /// <summary>
        /// Interval is read only at Start. With an Interval of 2 seconds, a repeating timer ticks
        /// every 2 seconds; a one-shot timer gets an infinite period, so it ticks once at 2
        /// seconds. Changing Interval afterwards has no effect until Start is called again.
        /// </summary>
        public void Start() => _timer = new Timer(_ =>
        {
            Tick?.Invoke(this, EventArgs.Empty);
            // A one-shot timer stops itself after its single tick, so IsRunning becomes false.
            if (!IsRepeating) Stop();
        }, null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);

        public void Stop()
        {
            // The timer is disposed and then cleared, so a second Stop does nothing.
            _timer?.Dispose();
            _timer = null;
        }
    }
}

/// <summary>
/// Preferences kept as JSON in a file of the app's data folder.
/// </summary>
public class FilePreferences : IPreferences
{
    private readonly string _path;
    /// <summary>
    /// Values are kept as invariant-culture strings under combined keys, and this whole dictionary
    /// is what gets written to the file.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> _values;

    public FilePreferences(string path)
    {
        _path = path;
        // The file is read only here, and its contents are copied into the concurrent dictionary;
        // later outside edits to the file are not seen.
        _values = File.Exists(path)
            ? new ConcurrentDictionary<string, string>(JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))!)
            : new ConcurrentDictionary<string, string>();
    }

    /// <summary>
    /// For example, key "Token" with sharedName "auth" is stored as "auth:Token". A null or empty
    /// sharedName uses the bare key, so those two share an entry.
    /// </summary>
    private static string Key(string key, string sharedName) => string.IsNullOrEmpty(sharedName) ? key : $"{sharedName}:{key}";

    public bool ContainsKey(string key, string sharedName = null) => _values.ContainsKey(Key(key, sharedName));

    public void Remove(string key, string sharedName = null)
    {
        // Removing a key that is absent is not an error, but the file is still rewritten.
        _values.TryRemove(Key(key, sharedName), out _);
        Save();
    }

    public void Clear(string sharedName = null)
    {
        _values.Clear();
        Save();
    }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        // A null value deletes the entry, so a later Get returns its default instead of null.
        if (value == null)
            _values.TryRemove(Key(key, sharedName), out _);
        else
            _values[Key(key, sharedName)] = Convert.ToString(value, CultureInfo.InvariantCulture);
        // Every Set rewrites the whole file at once. Because of the invariant culture, true is
        // stored as "True" and 1.5 as "1.5" whatever the device culture.
        Save();
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        if (!_values.TryGetValue(Key(key, sharedName), out var text))
            return defaultValue;
        // Nullable types are unwrapped, so Get<int?> converts to int; Convert.ChangeType cannot
        // target Nullable<T> directly.
        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        // DateTime gets its own branch, which parses the invariant text that Set wrote.
        if (type == typeof(DateTime))
            return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture);
        // A stored "42" read with Get<int> gives 42. Text that does not convert throws instead of
        // returning the default.
        return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private void Save()
    {
        // The lock keeps concurrent Saves from interleaving on the file. The snapshot is taken
        // inside the lock, but edits to the dictionary happen outside it.
        lock (_values)
            File.WriteAllText(_path, JsonSerializer.Serialize(_values.ToDictionary(p => p.Key, p => p.Value)));
    }
}

/// <summary>
/// The phone's network: online on Wi-Fi until a test turns it off.
/// </summary>
public class HostConnectivity : IConnectivity
{
    private bool _online = true;

    public bool Online
    {
        get => _online;
        set
        {
            // Setting the same value again raises no event.
            if (_online == value) return;
            _online = value;
            // The arguments are built after the state changes, so handlers see the new values, for
            // example NetworkAccess.None and no profiles when going offline.
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }

    public IEnumerable<ConnectionProfile> ConnectionProfiles => _online ? new[] { ConnectionProfile.WiFi } : Array.Empty<ConnectionProfile>();

    public NetworkAccess NetworkAccess => _online ? NetworkAccess.Internet : NetworkAccess.None;

    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
}

/// <summary>
/// Reports a fixed Android 14 virtual phone; every read returns the same values.
/// </summary>
public class HostDeviceInfo : IDeviceInfo
{
    public string Model => "Host";
    public string Manufacturer => "OfficerReports";
    public string Name => "Host phone";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

public class HostDeviceDisplay : IDeviceDisplay
{
    public bool KeepScreenOn { get; set; }
    /// <summary>
    /// A portrait screen of 1080 by 2400 pixels at density 2.75. Its change event drops its
    /// handlers, so no change is ever reported.
    /// </summary>
    public DisplayInfo MainDisplayInfo => new(1080, 2400, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }
}

public class HostFileSystem : IFileSystem
{
    public HostFileSystem(string root)
    {
        // CreateDirectory does nothing if the folder exists, so restarting on the same root reuses
        // the "data" and "cache" folders and their contents.
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(root, "data")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(root, "cache")).FullName;
    }

    public string CacheDirectory { get; }
    public string AppDataDirectory { get; }
    /// <summary>
    /// Package files are read from the app's base directory; a missing file makes OpenRead throw,
    /// so callers can check with AppPackageFileExistsAsync first.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
}

/// <summary>
/// The phone's position: where a test puts it, or unknown.
/// </summary>
public class HostGeolocation : IGeolocation
{
    public Location Location { get; set; }

    /// <summary>
    /// Both calls return whatever Location holds, or null if it is unset; the request and the
    /// cancellation token are ignored.
    /// </summary>
    public Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Location);
    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(Location);
    public bool IsListeningForeground { get; private set; }
    public bool IsEnabled => true;

    /// <summary>
    /// Listening only sets the flag; LocationChanged never fires, because its accessors drop
    /// handlers.
    /// </summary>
    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request)
    {
        IsListeningForeground = true;
        return Task.FromResult(true);
    }

    public void StopListeningForeground() => IsListeningForeground = false;

    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
}

/// <summary>
/// The phone's file and media pickers: they return the files a test chose beforehand.
/// </summary>
public class HostPicker : IFilePicker, IMediaPicker
{
    /// <summary>
    /// First in, first out: each single pick takes one queued path.
    /// </summary>
    public Queue<string> Files { get; } = new();

    private FileResult Next()
    {
        // An empty queue gives null.
        if (Files.Count == 0)
            return null;
        var path = Files.Dequeue();
        // The type comes from the extension, case-insensitively: "Photo.JPG" gives "image/jpeg",
        // and an unknown extension gives application/octet-stream.
        var contentType = Path.GetExtension(path).ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => "image/jpeg",
            ".png" => "image/png",
            ".pdf" => "application/pdf",
            ".txt" => "text/plain",
            _ => "application/octet-stream"
        };
        return new FileResult(path, contentType);
    }

    public Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult(Next());

    public Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
    {
        var picked = new List<FileResult>();
        while (Files.Count > 0) picked.Add(Next());
        return Task.FromResult<IEnumerable<FileResult>>(picked);
    }

    public bool IsCaptureSupported => true;
    /// <summary>
    /// Picking and capturing photos and videos all take from the same queue.
    /// </summary>
    public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
    public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
    public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
    public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());
    public async Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => (await PickMultipleAsync()).ToList();
    public async Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => (await PickMultipleAsync()).ToList();
}

/// <summary>
/// The phone's launcher: it opens nothing and keeps the addresses the app asked it to open.
/// </summary>
public class HostLauncher : ILauncher
{
    public List<Uri> Opened { get; } = new();

    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> OpenAsync(Uri uri) => TryOpenAsync(uri);
    /// <summary>
    /// File requests are refused and not recorded in Opened.
    /// </summary>
    public Task<bool> OpenAsync(OpenFileRequest request) => Task.FromResult(false);

    public Task<bool> TryOpenAsync(Uri uri)
    {
        // The lock guards the list against calls from several threads; readers of Opened should
        // take the same lock.
        lock (Opened) Opened.Add(uri);
        return Task.FromResult(true);
    }
}
