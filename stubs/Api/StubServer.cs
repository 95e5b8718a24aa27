using System.Text.Json;
using OfficerReports.StubApi.Endpoints;

namespace OfficerReports.StubApi;

public static class StubServer
{
    /// <summary>
    /// Builds the server on a loopback address, with a fresh store seeded from seed.json.
    /// </summary>
    public static WebApplication Create(string url, string seedPath = null)
    {
        var uri = new Uri(url);
        if (!System.Net.IPAddress.IsLoopback(System.Net.IPAddress.Parse(uri.Host)))
            throw new ArgumentException("The stub server listens on a loopback address only", nameof(url));

        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        builder.Services.AddSignalR();
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase);

        var store = Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Services.AddSingleton(store);

        var app = builder.Build();
        AccountEndpoints.Map(app, store);
        SiteEndpoints.Map(app, store);
        ReportEndpoints.Map(app, store);
        StorageEndpoints.Map(app, store);
        PolicyManualEndpoints.Map(app, store);
        TourTrackerEndpoints.Map(app, store);
        WatchdogEndpoints.Map(app, store);
        CheckInOutEndpoints.Map(app, store);
        ParkingViolationEndpoints.Map(app, store);
        PassOnLogEndpoints.Map(app, store);
        VacationEndpoints.Map(app, store);
        IncidentEndpoints.Map(app, store);
        TemperatureLogEndpoints.Map(app, store);
        CustomReportEndpoints.Map(app, store);
        IdScanAndSosEndpoints.Map(app, store);
        ChatEndpoints.Map(app, store);
        app.MapHub<StubHub>("/hub");
        ClockInOutEndpoints.Map(app, store);
        ShiftEndpoints.Map(app, store);
        return app;
    }
}
