using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace MelnoVia.Droid.Converters
{
	/// <summary>
	/// A date as Java time: milliseconds since 1 January 1970 UTC.
	/// </summary>
	public class DateToLongValueConverter : MvxValueConverter<DateTimeOffset, long>
	{
		protected override long Convert (DateTimeOffset value, Type targetType, object parameter, CultureInfo culture)
		{
			return value.ToUnixTimeMilliseconds ();
		}

		protected override DateTimeOffset ConvertBack (long value, Type targetType, object parameter, CultureInfo culture)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds (value);
		}
	}
}
