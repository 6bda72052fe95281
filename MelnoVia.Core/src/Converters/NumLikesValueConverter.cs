/*
 * Formats a like count with the current culture's group separators; for example, 2500 becomes
 * "2,500 Likes" under an English culture.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;

using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

using Splat;

namespace MelnoVia.Core.Converters
{
    public class NumLikesValueConverter : MvxValueConverter<int, string>
    {
        protected override String Convert (int value, Type targetType, object fallbackParameter, CultureInfo culture)
        {
            return string.Format ("{0:n0} Likes", value);
        }
    }
}
