/*
 * Converts between RadioSelector and bool values. True and False map directly, NA stands for null,
 * and None is rejected with ArgumentOutOfRangeException.
 */
using System;
using OfficerReports.Views;

namespace OfficerReports.Helpers;

public static class RadioSelectorHelper
{
    public static bool? RadioSelectorToNullableBool(this RadioSelector value)
    {
        switch (value)
        {
            case RadioSelector.True:
                return true;
            case RadioSelector.False:
                return false;
            case RadioSelector.NA:
                return null;
            case RadioSelector.None:
            // None, and any value outside the enum, throws instead of mapping to null.
            default:
                throw new ArgumentOutOfRangeException(nameof(value), value, null);
        }
    }

    public static bool RadioSelectorToBool(this RadioSelector value)
    {
        switch (value)
        {
            case RadioSelector.True:
                return true;
            case RadioSelector.False:
                return false;
            case RadioSelector.None:
            // NA has no plain bool form, so callers that may hold NA must use the nullable
            // conversion.
            case RadioSelector.NA:
            default:
                throw new ArgumentOutOfRangeException(nameof(value), value, null);
        }
    }

    /// <summary>
    /// Inverse of RadioSelectorToNullableBool; it never returns None.
    /// </summary>
    public static RadioSelector BoolToRadioSelector(this bool? value)
    {
        if (!value.HasValue)
        {
            return RadioSelector.NA;
        }

        return !value.Value ? RadioSelector.False : RadioSelector.True;
    }
}
