/*
 * Trims leading and trailing whitespace. Null and empty input give null, while whitespace-only
 * input trims to an empty string.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Converters
{
    public class TrimTextValueConverter : MvxValueConverter<String, string>
    {
        protected override String Convert (String value, Type targetType, object parameter, CultureInfo culture)
        {
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
            return value.Trim();
        }
    }
}
