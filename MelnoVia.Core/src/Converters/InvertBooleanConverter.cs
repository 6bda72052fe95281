/*
 * Binds the logical negation of a bool, so true shows as false and false as true.
 */
using System;
using MvvmCross.Platform.Converters;

namespace MelnoVia.Core.Converters
{
	public class InvertBooleanConverter: MvxValueConverter<bool>
	{
		protected override object Convert (bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return !value;
		}
	}
}
