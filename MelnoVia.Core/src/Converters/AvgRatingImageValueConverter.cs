/*
 * Turns an average rating into one of five star images: the float is rounded to a whole number,
 * clamped to 1–5, and used to pick a resource name, which the bitmap loader loads by waiting on
 * its result.
 */
using System;
using MvvmCross.Platform.Converters;
using Splat;

namespace MelnoVia.Core.Converters
{
	public class AvgRatingImageValueConverter : MvxValueConverter<float, IBitmap>
	{
		private readonly string[] _ratings = {"zenritix_stars_1", "zenritix_stars_2", "zenritix_stars_3", "zenritix_stars_4", "zenritix_stars_5"};
		protected override IBitmap Convert(float value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			//constrain input to 1-5
			int whichImageIndex = (int)Math.Round(value);
			// Math.Round uses banker's rounding, so 2.5 gives 2, 3.5 gives 4, and 0.2 clamps up to
			// 1.
			if (whichImageIndex < 1)
				whichImageIndex = 1;
			if (whichImageIndex > 5)
				whichImageIndex = 5;

			try{
				var result = BitmapLoader.Current.LoadFromResource (_ratings[whichImageIndex - 1], null, null).Result;
				var width = result.Width;
				return result;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
