/*
 * Turns a DateTime into a chat day label. It returns "Today" or "Yesterday" when the local date
 * matches, and a month-day-year string otherwise. Only the forward conversion is supported.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace OfficerReports.Converters;

public class ChatDateTimeConverter: IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The value must be a boxed DateTime, because null or any other type throws on this cast.
        var dateTime = (DateTime)value;

        if (dateTime.ToLocalTime().Date == DateTime.Today.Date)
        {
            return "Today";
        }

        if (dateTime.ToLocalTime().Date == DateTime.Today.Subtract(TimeSpan.FromDays(1)))
        {
            return "Yesterday";
        }

        return dateTime.ToString("MMM dd, yyyy");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
