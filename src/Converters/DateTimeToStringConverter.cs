/*
 * Formats a DateTime with the app's shared format string, or shows the localized not-available
 * text for an unset value. Converting back is not supported.
 */
using Microsoft.Maui.Controls;
using OfficerReports.Helpers;
using OfficerReports.Constants;
using OfficerReports.Resources.Strings;
using System;
using System.Globalization;

namespace OfficerReports.Converters;

public class DateTimeToStringConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object parameter, CultureInfo culture)
    {
        var dateTime = (DateTime)value;
        // default(DateTime) marks a missing value; LocalDateTimeConverter produces it for a null
        // JSON token.
        if (dateTime == default)
        {
            return AppResource.NA;
        }

        return dateTime.ToString(AppConstants.DateTimeFormat);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
