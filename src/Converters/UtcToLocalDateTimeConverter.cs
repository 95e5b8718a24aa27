using System.Globalization;

namespace OfficerReports.Converters;

/// <summary>
/// Shows a UTC time in the phone's local time.
/// </summary>
public class UtcToLocalDateTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is DateTime dateTime ? dateTime.ToLocalTime() : value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
