using System.Globalization;

namespace OfficerReports.Converters;

/// <summary>
/// A vacation request's status id to the style of its status badge in App.xaml: 1 pending,
/// 2 approved, 3 rejected, 4 withdrawn.
/// </summary>
public class VacationRequestStatusConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var key = value switch
        {
            1 => "VacationPendingStyle",
            2 => "VacationApprovedStyle",
            3 => "VacationRejectedStyle",
            _ => "VacationWithdrawnStyle"
        };
        return Application.Current.Resources[key];
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
