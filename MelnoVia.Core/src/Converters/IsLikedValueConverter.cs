/*
 * Maps a liked flag to a drawer icon resource name: the filled thumb when true and the empty thumb
 * when false. The parameter and culture are ignored.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform;

using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Converters
{
    public class IsLikedValueConverter : MvxValueConverter<bool, string>
    {
        protected override String Convert (bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value)
            {
                return "drawer_icon_thumb_empty";
            }
            return "drawer_icon_thumb_filled";
        }

    }
}
