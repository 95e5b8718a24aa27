using System.Globalization;

namespace OfficerReports.Converters;

/// <summary>
/// 1 is true, any other value false: a vacation request can be withdrawn while its status is
/// 1 (pending).
/// </summary>
public class IntToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is 1;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
