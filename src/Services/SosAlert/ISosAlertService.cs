using OfficerReports.Models.Base;

namespace OfficerReports.Services.SosAlert;

/// <summary>
/// Raises one site's SOS alert, with the position when it can be had.
/// </summary>
public interface ISosAlertService
{
    Task<ApiResponse> SendSosAlert(int clientSiteId);
}
