namespace OfficerReports.Services.LocationService;

public interface ILocationService
{
    /// <summary>
    /// The phone's position (or the account's mimic position), or null when it cannot be had; the
    /// officer is told why.
    /// </summary>
    Task<Location> GetCurrentLocation(bool isInitialFetching = false);
}
