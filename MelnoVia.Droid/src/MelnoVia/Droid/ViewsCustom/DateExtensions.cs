using System;
using Java.Util;
using MelnoVia.Droid.Converters;

namespace MelnoVia.Droid.ViewsCustom
{
	/// <summary>
	/// Date extensions.
	/// </summary>
	public static class DateExtensions
	{
		public static DateTimeOffset ToDateTime(this Calendar value)
		{
			// Converts through DateToLongValueConverter on the calendar's milliseconds since
			// epoch.
			return (DateTimeOffset)new DateToLongValueConverter ().ConvertBack (value.TimeInMillis, null, null, null);
		}

		public static Calendar ToCalendar(this DateTimeOffset value)
		{
			// Calendar.GetInstance uses the default time zone, so the year and day-of-year fields
			// read later are in that zone.
			var c = Calendar.GetInstance (Locale.Default);
			c.TimeInMillis = (long)new DateToLongValueConverter ().Convert (value, null, null, null);
			return c;
		}

		/// <summary>
		/// Determines whether the first date occurs after the second date (regardless of time differences).
		/// </summary>
		/// <returns><c>true</c> if occurs after the specified value comparator; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		/// <param name="comparator">Comparator.</param>
		public static bool AfterDate(this Calendar value, Calendar comparator)
		{
			// Year decides first. For example, 31 Dec 2015 (day 365) is not after 1 Jan 2016 (day
			// 1), despite the larger day number.
			var yearValue = value.Get (CalendarField.Year);
			var yearComparison = comparator.Get (CalendarField.Year);

			if (yearValue > yearComparison)
				return true;
			if (yearValue < yearComparison)
				return false;

			// Each calendar reads its fields in its own time zone, so calendars in different zones
			// can disagree near midnight.
			var dayValue = value.Get (CalendarField.DayOfYear);
			var dayComparison = comparator.Get (CalendarField.DayOfYear);

			return dayValue > dayComparison;
		}

		/// <summary>
		/// Determines whether the first date occurs before the second date (regardless of time differences).
		/// </summary>
		/// <returns><c>true</c> if occurs before the specified value comparator; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		/// <param name="comparator">Comparator.</param>
		public static bool BeforeDate(this Calendar value, Calendar comparator)
		{
			// Mirror of AfterDate. Equal year and day gives false here as well.
			var yearValue = value.Get (CalendarField.Year);
			var yearComparison = comparator.Get (CalendarField.Year);

			if (yearValue < yearComparison)
				return true;
			if (yearValue > yearComparison)
				return false;

			var dayValue = value.Get (CalendarField.DayOfYear);
			var dayComparison = comparator.Get (CalendarField.DayOfYear);

			return dayValue < dayComparison;
		}

		/// <summary>
		/// Determines whether the first date occurs on the same day as the second date.
		/// </summary>
		/// <returns><c>true</c> if occurs on the same day as the specified value comparator; otherwise, <c>false</c>.</returns>
		/// <param name="value">Value.</param>
		/// <param name="comparator">Comparator.</param>
		public static bool EqualsDate (this Calendar value, Calendar comparator)
		{
			var yearValue = value.Get (CalendarField.Year);
			var yearComparison = comparator.Get (CalendarField.Year);
			var dayValue = value.Get (CalendarField.DayOfYear);
			var dayComparison = comparator.Get (CalendarField.DayOfYear);

			// Both fields must match. Time of day is ignored, e.g. 00:01 and 23:59 on the same day
			// are equal.
			return yearValue == yearComparison && dayValue == dayComparison;
		}
	}
}
