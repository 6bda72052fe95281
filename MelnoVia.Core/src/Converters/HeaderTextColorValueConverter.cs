/*
 * Picks the header text color from the theme: body text color when the header style is disabled,
 * and label text color for any other style.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class HeaderTextColorValueConverter : MvxValueConverter
    {
        /// <summary>
        /// Static cache shared by all instances; a constructor fills it only while it is still
        /// null.
        /// </summary>
        static IZenritixThemeService _themeSvc;

        public HeaderTextColorValueConverter ()
        {
            if (_themeSvc == null)
            {
                _themeSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ();
            }
        }

        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (_themeSvc.GetHeaderStyle () == StyleLabelModes.Disabled)
            {
                return _themeSvc.GetColorByName (StyleColorNames.BodyTextColor);
            }

            return _themeSvc.GetColorByName (StyleColorNames.LabelTextColor);
        }
    }
}
