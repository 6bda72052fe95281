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
                // With no colon, IndexOf gives -1 and the index becomes 1, which drops only the
                // first character.
                var index = value.IndexOf (':') + 2;
                return (value.Substring (index));
            } else
            {
                return value;
            }
        }
    }
}
