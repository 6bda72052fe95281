/*
 * Appends a style block to an HTML body string, using the theme's body font and either the body
 * text color or, when the parameter is true, the body background color.
 */
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.Converters
{
	public class BodyHtmlFormatValueConverter : MvxValueConverter<string, string>
	{
		protected override string Convert (string value, Type targetType, object parameter, CultureInfo culture)
		{
			//if parameter is true then apply "reverse" body color
			var useReverseColor = false;
			// A null or non-bool parameter throws on the cast and leaves useReverseColor false.
			try{
				useReverseColor = (bool)parameter;
			}catch(Exception) 
			{
			}
			
			IZenritixThemeService ats = MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ();

			//setting colors
			var hexColor = ats.GetColorByName(useReverseColor ? StyleColorNames.BodyBackgroundColor : StyleColorNames.BodyTextColor).ToHtmlString();
			//setting fonts
			var font = ats.GetFontService().GetFont(FontTypes.BodyFont);

			return value + string.Format ("<style>body {{ font-family:{0}; font-size:{1}px; color:{2}; }}</style>", font.FontName, font.PointSize, hexColor);
		}
	}
}
