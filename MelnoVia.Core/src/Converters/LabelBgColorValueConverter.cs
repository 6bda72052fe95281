/*
 * Chooses a label background: transparent unless the theme's label style is overlay-bottom, in
 * which case the underlay color is used unless the parameter is an empty string.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class LabelBgColorValueConverter : MvxValueConverter
    {
        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            var whichColor = MvvmCross.Platform.UI.MvxColors.Transparent;
            var svc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ();
            if (svc.GetLabelStyle() == StyleLabelModes.OverlayBottom)
            {
                // we want to know if the label is populated, otherwise not supplied so don't care
                if ((!(parameter is string)) || (!String.IsNullOrEmpty(parameter as string)))
                {
                    // Reached when the parameter is null, a non-string, or a non-empty string;
                    // only "" keeps the label transparent.
                    whichColor = svc.GetColorByName (StyleColorNames.LabelUnderlayColor);
                }
            }
            return whichColor;
        }
    }
}
