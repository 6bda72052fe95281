/*
 * Ignores the bound value and the parameter, and returns the theme's body text color, resolving
 * the theme service from the MvvmCross container on every call.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class BodyFixedTextColorValueConverter : MvxValueConverter
    {
        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            var whichSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService>();
            return whichSvc.GetColorByName (StyleColorNames.BodyTextColor);
        }
    }
}
