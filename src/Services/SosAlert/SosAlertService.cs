using OfficerReports.Models.Base;
using OfficerReports.Models.SosAlert;
using OfficerReports.Services.Base;
using OfficerReports.Services.LocationService;

namespace OfficerReports.Services.SosAlert;

public class SosAlertService : ApiBaseService, ISosAlertService
{
    /// <summary>
    /// Posts the site's SOS alert with the phone's position, or keeps it to be sent once online. An
    /// alert whose position cannot be had is still sent, without one.
    /// </summary>
    public async Task<ApiResponse> SendSosAlert(int clientSiteId)
    {
        var location = await App.ServiceProvider.GetRequiredService<ILocationService>().GetCurrentLocation(isInitialFetching: true);
        var request = new SosAlertRequest
        {
            ClientSiteId = clientSiteId,
            Latitude = (decimal?)location?.Latitude,
            Longitude = (decimal?)location?.Longitude
        };

        if (CanCallApi())
            return await ApiClient.Post<ApiRequest, ApiResponse>("SOSAlertAndCheckSite/InsertSOSAlert", request);

        return await CacheData(request);
    }
}
