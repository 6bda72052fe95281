/*
 * Chooses the rating prompt text: Unrated and INVALIDRATING both ask the user to rate, and any
 * other rating value asks to update it.
 */
using System;
using MvvmCross.Platform.Converters;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.Converters
{
	public class IsRatedValueConverter : MvxValueConverter<RatingValues, string>
	{
		protected override string
		Convert (RatingValues value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if(value.Equals(RatingValues.Unrated) || value.Equals(RatingValues.INVALIDRATING))
				return "Tap to rate";
			return "Tap to update rating";
		}
	}
}
