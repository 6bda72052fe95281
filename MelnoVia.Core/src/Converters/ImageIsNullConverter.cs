/*
 * Reports true when a bitmap is null or reading its Height throws, so an unusable image counts as
 * missing, and false otherwise.
 */
using System;
using MvvmCross.Platform.Converters;
using Splat;

namespace MelnoVia.Core.Converters
{
	public class ImageIsNullConverter : MvxValueConverter<IBitmap, bool>
	{
		protected override bool Convert (IBitmap value, Type targetType, object fallbackParameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return true;
			
			try{
				var test = value.Height;
			}catch(Exception)
			{
				return true;
			}

			return false;
		}
	}
}
