/*
 * Builds the like prompt from the liked flag: true gives "Tap to unlike" and false gives "Tap to
 * like".
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Converters
{
    public class LikeActionTextValueConverter : MvxValueConverter<bool, string>
    {
        protected override String Convert (bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return "Tap to " + (value ? "un" : "") + "like";
        }
    }
}
