/*
 * Ignores the bound value and returns the theme's list background color through a theme service
 * cached in a static field.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    public class ListBgColorValueConverter : MvxValueConverter
    {
        /// <summary>
        /// Shared by all instances; resolved only by the first constructor that finds it null.
        /// </summary>
        static IZenritixThemeService _themeSvc;

        public ListBgColorValueConverter ()
        {
            if (_themeSvc == null)
            {
                _themeSvc = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ();
            }
        }

        public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _themeSvc.GetColorByName (StyleColorNames.ListBackgroundColor);
        }

    }
}
