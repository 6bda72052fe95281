/*
 * True for null, empty or whitespace-only strings such as "  ", and false once any non-whitespace
 * character appears.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;

namespace MelnoVia.Core.Converters
{
    public class StringIsEmptyConverter : MvxValueConverter<string, bool>
    {
        protected override bool Convert (String value, Type targetType, object fallbackParameter, CultureInfo culture)
        {
            return String.IsNullOrEmpty(value) || String.IsNullOrWhiteSpace(value);
        }
    }
}
