namespace OfficerReports.Constants;

public static class AppConstants
{
    public const string DateFormat = "dd/MM/yyyy";
    public const string DateTimeFormat = "dd/MM/yyyy hh:mm tt";
    public const string DateTimeFormatLong = "dd MMM yyyy, hh:mm:ss tt";

    public const string PurposeReports = "reports";

    /// <summary>
    /// The back end's address, from the setting OFFICERREPORTS_API_URL (this machine by default).
    /// </summary>
    public static string ApiBaseUrl => Setting("OFFICERREPORTS_API_URL", "http://127.0.0.1:5080/");

    /// <summary>
    /// The SignalR hub's address, from OFFICERREPORTS_HUB_URL (the API's /hub by default).
    /// </summary>
    public static string HubUrl => Setting("OFFICERREPORTS_HUB_URL", ApiBaseUrl.TrimEnd('/') + "/hub");

    /// <summary>
    /// The ID verification service's address, from OFFICERREPORTS_IDSCAN_URL.
    /// </summary>
    public static string IdScanUrl => Setting("OFFICERREPORTS_IDSCAN_URL", ApiBaseUrl.TrimEnd('/') + "/api/v3/Verify");

    /// <summary>
    /// Sentry's DSN, from OFFICERREPORTS_SENTRY_DSN; empty leaves error reporting off.
    /// </summary>
    public static string SentryDsn => Setting("OFFICERREPORTS_SENTRY_DSN", string.Empty);

    /// <summary>
    /// OneSignal's app id, from OFFICERREPORTS_ONESIGNAL_APP_ID.
    /// </summary>
    public static string OneSignalAppId => Setting("OFFICERREPORTS_ONESIGNAL_APP_ID", "00000000-0000-0000-0000-000000000000");

    private static string Setting(string name, string fallback)
    {
        var value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrWhiteSpace(value) ? fallback : value;
    }
}
