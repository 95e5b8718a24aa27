namespace OfficerReports.Interfaces;


/// <summary>
/// Named ILocationUpdateService to prevent it from being confused with OfficerReports.Services.LocationService.ILocationService
/// </summary>
public interface ILocationUpdateService
{
    /// <summary>
    /// Tracking runs between these two calls, and neither takes nor returns a value.
    /// </summary>
    void StartLocationTracking();
    void StopLocationTracking();
}
