/*
 * Renders a timestamp as short relative text measured against the current UTC time, so the bound
 * value is compared as if it were UTC.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace MelnoVia.Core.Converters
{
    public class TimeAgoConverter : MvxValueConverter<DateTime>
    {
        protected override object Convert (DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            // Future times give a negative delta and fall into "Just now".
            var delta = (DateTime.UtcNow - value).TotalSeconds;
            string formatToUse;
            int formatValue;
            if (delta < 30)
            {
                formatToUse = "Just now";
                formatValue = 0;
            }
            else if (delta < 100)
            {
                formatToUse = @"{0}s ago";
                formatValue = (int)delta;
            }
            else if (delta < 3600)
            {
                formatToUse = @"{0}m ago";
                // Truncates: 150 seconds gives "2m ago", and 3599 gives "59m ago".
                formatValue = (int)(delta / 60);
            }
            else if (delta < 86400)
            {
                formatToUse = @"{0}h ago";
                formatValue = (int)(delta / 3600);
            }
            else
            {
                // After a day, the formatted date itself becomes the format string and has no
                // placeholder, so formatValue is not used; the year is left out for dates in the
                // current year.
                formatToUse = value.ToString(DateTime.UtcNow.Year == value.Year? "d MMM" : "d MMM yyyy");
                formatValue = 0;
            }

            // make sure the output looks pretty
            return string.Format (formatToUse, formatValue);
        }

    }
    
}
