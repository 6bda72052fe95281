/*
 * ANDs the bound bool with the parameter, and casts the parameter only when the value is true.
 */
using System;
using MvvmCross.Platform.Converters;

namespace MelnoVia.Core.Converters
{
	public class BooleanAndConverter : MvxValueConverter<bool>
	{
		protected override object Convert (bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (value == true) && (bool)parameter;
		}
	}
}
