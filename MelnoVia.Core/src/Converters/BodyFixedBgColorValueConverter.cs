/*
 * Returns the theme's body background color whatever the bound value, but gives transparent when a
 * binding parameter is present that is not a view model base.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.UI;
using MvvmCross.Platform.Converters;

using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Converters
{
    public class BodyFixedBgColorValueConverter : MvxValueConverter
    {
        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // some invocations from the leftmenu are wrong
            if ((parameter != null) && (!(parameter is ZenritixViewModelBase)))
            {
				// Any non-null parameter of another type stops here; a null parameter or a view
				// model goes on to the theme lookup.
				return MvxColors.Transparent;
            }
            var whichSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService>();
            return whichSvc.GetColorByName (StyleColorNames.BodyBackgroundColor);
        }
    }
}
