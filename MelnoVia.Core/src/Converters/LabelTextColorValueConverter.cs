/*
 * Text color for labels. The theme service is resolved again on every call, so the current label
 * style is always read.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class LabelTextColorValueConverter : MvxValueConverter
    {
        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            var whichSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ();
            var labelConfig = whichSvc.GetLabelStyle();
            // Only the disabled label style falls back to body text color; overlay-bottom and any
            // other value use the label text color.
            switch (labelConfig)
            {
                case StyleLabelModes.Disabled:
                    return whichSvc.GetColorByName (StyleColorNames.BodyTextColor);

                default:
                return whichSvc.GetColorByName (StyleColorNames.LabelTextColor);
            }
        }

    }
}
