using System.Globalization;
using Microsoft.Maui.Devices.Sensors;
using OfficerReports.Models.Authentication;

namespace OfficerReports.Helpers;

public class MimicDataManager
{
    private static MimicData? _mimicData;
    private static Location? _mimicLocation;
    public static MimicData? MimicData
    {
        get => _mimicData;
        set
        {
            // Clearing the cached location makes the next read parse the new coordinates.
            _mimicData = value;
            _mimicLocation = default;
        }
    }

    public static Location? MimicLocation
    {
        get
        {
            if (MimicData == null)
            {
                return null;
            }

            if (_mimicLocation != default)
            {
                return _mimicLocation;
            }

            // The coordinates are written with a dot, whatever the phone's culture. If parsing fails
            // the location stays null and is tried again on the next read.
            try
            {
                _mimicLocation = new Location
                {
                    Latitude = double.Parse(MimicData.MimicLatitude, CultureInfo.InvariantCulture),
                    Longitude = double.Parse(MimicData.MimicLongitude, CultureInfo.InvariantCulture),
                    Accuracy = 1.0,
                };
            }
            catch (Exception e)
            {
            }

            return _mimicLocation;
        }
    }
}
