/*
 * Finds the phone's position through MAUI Geolocation, and prefers a mimic location when one is
 * set. Permission refusal, disabled location services and a missing fix each turn into an alert to
 * the officer, followed by a null result.
 */
using OfficerReports.Helpers;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Dialog;

namespace OfficerReports.Services.LocationService;

public class LocationService : ILocationService
{
    private readonly IDialogService _dialogService;

    public LocationService(IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    /// <summary>
    /// A first fetch waits for a fresh position; later ones may take the last known one.
    /// </summary>
    public async Task<Location> GetCurrentLocation(bool isInitialFetching = false)
    {
        if (MimicDataManager.MimicLocation != null)
            return MimicDataManager.MimicLocation;

        Location location = null;
        try
        {
            // The last known position may be stale, so an initial fetch skips it. Otherwise it is
            // tried first, and a fresh best-accuracy fix, limited to ten seconds, is requested
            // only when it is null.
            if (!isInitialFetching)
                location = await Geolocation.Default.GetLastKnownLocationAsync();
            location ??= await Geolocation.Default.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10)));
        }
        catch (PermissionException)
        {
            await _dialogService.ShowMessageAsync(AppResource.Alert, AppResource.Location_Permission_Denied);
            return null;
        }
        catch (FeatureNotEnabledException)
        {
            await _dialogService.ShowMessageAsync(AppResource.Alert, AppResource.GPS_Turn_Off);
            return null;
        }

        if (location == null)
            await _dialogService.ShowMessageAsync(AppResource.Alert, AppResource.Unable_Fetch_Location);

        return location;
    }
}
