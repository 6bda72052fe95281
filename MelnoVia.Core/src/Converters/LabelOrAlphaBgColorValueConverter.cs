/*
 * Returns the theme's label underlay color when the bound flag is true. Otherwise it returns a
 * color built from the packed value zero, so every channel, alpha included, is zero.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;

using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class LabelOrAlphaBgColorValueConverter : MvxValueConverter<bool>
    {
        protected override object Convert (bool useLabelColor, Type targetType, object parameter, CultureInfo culture)
        {
            if (useLabelColor)
            {
                var whichSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService>();
                return whichSvc.GetColorByName (StyleColorNames.LabelUnderlayColor);
            }

			return new MvxColor(0x00);
        }
    }
}
