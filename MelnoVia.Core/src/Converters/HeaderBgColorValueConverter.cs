/*
 * Gives a header background: the theme's label underlay color when the header style is
 * overlay-bottom, and fully transparent otherwise.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class HeaderBgColorValueConverter : MvxValueConverter
    {
        /// <summary>
        /// Shared by every instance; the first constructor call resolves it and later instances
        /// reuse it.
        /// </summary>
        static IZenritixThemeService _themeSvc;

        public HeaderBgColorValueConverter ()
        {
            if (_themeSvc == null)
            {
                _themeSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ();
            }
        }

        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            var retVal = _themeSvc.GetColorByName (StyleColorNames.LabelUnderlayColor);
            if (_themeSvc.GetHeaderStyle () != StyleLabelModes.OverlayBottom) {
				// Alpha is zero, so this color is fully transparent.
				retVal = new MvvmCross.Platform.UI.MvxColor (0x00, 0x00, 0x00, 0x00);
            }
            return retVal;
        }
    }
}
