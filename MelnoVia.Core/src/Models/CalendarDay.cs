/*
 * Groups calendar events under one day; the date is stored and returned in UTC, and DayText
 * formats its local date as weekday, month name and day number.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.Models
{
	public class CalendarDay
	{
		private DateTimeOffset _baseDate;
		public DateTimeOffset BaseDate{
			get{ return _baseDate.ToUniversalTime (); }
			set{ _baseDate = value.ToUniversalTime (); }
		}
		public System.Collections.Generic.IList<CalendarEvent> DayEvents{ get; set; }

		public string DayText{
			get{ return BaseDate.LocalDateTime.Date.ToString ("dddd MMMM d"); }
		}
	}
}
