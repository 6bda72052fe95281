using System;
using System.Globalization;

using MvvmCross.Platform.Converters;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class TweetCleanerConverter : MvxValueConverter<String>
    {
        protected override object Convert (String value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws on a null value. Drops the "RT @user: " prefix by skipping the colon and the
            // space after it.
            if (value.StartsWith ("RT"))
            {
                // With no colon, IndexOf gives -1 and the index becomes 1, and the text is kept
                // whole; a colon at the very end leaves nothing.
                var index = value.IndexOf (':') + 2;
                return index < 2 ? value : (value.Substring (Math.Min (index, value.Length)));
            } else
            {
                return value;
            }
        }
    }
}
