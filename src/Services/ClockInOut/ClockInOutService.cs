/*
 * Reads and writes an officer's clock entries through the API client. The listing is a GET with
 * the site id in the query string, and clocking in and out post the same request type to two
 * endpoints. Every response then passes through one helper that fills ProcessedData with the
 * entries list.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.ClockInOut;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.ClockInOut;

/// <summary>
/// The officer's clock entries at a site; every answer carries the entries, newest first, as
/// ProcessedData.
/// </summary>
public class ClockInOutService : ApiBaseService, IClockInOutService
{
    public async Task<ApiResponse> GetClockEntries(int clientSiteId)
    {
        var url = AddParametersToUrl("ClockInOut/GetClockEntries", new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() });
        return WithEntries(await ApiClient.Get<ApiResponse>(url));
    }

    public async Task<ApiResponse> ClockIn(ClockInOutRequest request)
    {
        return WithEntries(await ApiClient.Post<ClockInOutRequest, ApiResponse>("ClockInOut/ClockIn", request));
    }

    public async Task<ApiResponse> ClockOut(ClockInOutRequest request)
    {
        return WithEntries(await ApiClient.Post<ClockInOutRequest, ApiResponse>("ClockInOut/ClockOut", request));
    }

    /// <summary>
    /// Sets ProcessedData on the response it is given and returns that same object, so each of the
    /// three calls hands back the entries list.
    /// </summary>
    private static ApiResponse WithEntries(ApiResponse response)
    {
        response.ProcessedData = response.GetApiDataList<ClockEntry>();
        return response;
    }
}
