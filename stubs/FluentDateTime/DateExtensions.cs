// Stand-in for FluentDateTime: the DateTime and DateTimeOffset extensions CalendarViewModel calls.
using System;

namespace FluentDateTime
{
	public static class DateTimeExtensions
	{
		/// <summary>00:00:00.000 of the same day, same Kind.</summary>
		public static DateTime Midnight(this DateTime value)
		{
			return value.Date;
		}

		/// <summary>23:59:59.999 of the same day, same Kind.</summary>
		public static DateTime EndOfDay(this DateTime value)
		{
			return value.Date.AddDays(1).AddMilliseconds(-1);
		}
	}
}

namespace FluentDateTimeOffset
{
	public static class DateTimeOffsetExtensions
	{
		/// <summary>Day 1 of the same month; time of day and offset kept.</summary>
		public static DateTimeOffset FirstDayOfMonth(this DateTimeOffset value)
		{
			return value.AddDays(1 - value.Day);
		}

		/// <summary>Last day of the same month; time of day and offset kept.</summary>
		public static DateTimeOffset LastDayOfMonth(this DateTimeOffset value)
		{
			return value.AddDays(DateTime.DaysInMonth(value.Year, value.Month) - value.Day);
		}
	}
}
