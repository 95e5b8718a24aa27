using OfficerReports.Interfaces;
using OfficerReports.Resources.Strings;

namespace OfficerReports.Services.Connectivity;

public class NetworkUtility : INetworkUtility
{
    /// <summary>
    /// MAUI tells cellular apart from Wi-Fi but not its generation, so a cellular link is named as
    /// mobile internet.
    /// </summary>
    public string GetNetworkType()
    {
        return AppResource.Mobile_Internet;
    }
}
