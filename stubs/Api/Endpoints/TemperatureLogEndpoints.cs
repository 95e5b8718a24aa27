namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Temperature logs: stored as reports.
/// </summary>
public static class TemperatureLogEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        ReportEndpoints.MapReport(app, store, "/Report/InsertTemperatureLog", "temperatureLogs");
    }
}
