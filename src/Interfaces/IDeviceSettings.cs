/*
 * Opens the device's location settings and reports the outcome as a bool.
 */
namespace OfficerReports.Interfaces
{
    public interface IDeviceSettings
    {
        bool OpenLocationSetting();
    }
}
