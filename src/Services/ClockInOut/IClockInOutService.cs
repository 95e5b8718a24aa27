/*
 * Contract for listing a site's clock entries and for posting clock-in and clock-out requests,
 * each answered with an ApiResponse.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.ClockInOut;

namespace OfficerReports.Services.ClockInOut;

public interface IClockInOutService
{
    Task<ApiResponse> GetClockEntries(int clientSiteId);
    Task<ApiResponse> ClockIn(ClockInOutRequest request);
    Task<ApiResponse> ClockOut(ClockInOutRequest request);
}
