/*
 * Calendar event read from JSON by Newtonsoft.Json, with start and end parsed as ISO dates and
 * kept in UTC; TimeText renders the local start and end as a 12-hour range, or "All Day".
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MelnoVia.Core.Models
{
	public class CalendarEvent
	{
		public string Title { get; set; }

		[JsonProperty("description")]
				public string Description { get; set; }

		private DateTimeOffset _startTime;
		[JsonProperty("start")]
		[JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTimeOffset StartTime{
			get{ return _startTime.ToUniversalTime (); }
			set{ _startTime = value.ToUniversalTime (); }
		}
		private DateTimeOffset _endTime;
		[JsonProperty("end")]
		[JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTimeOffset EndTime{
			get{ return _endTime.ToUniversalTime (); }
			set{ _endTime = value.ToUniversalTime (); }
		}

		[JsonProperty("isAllDay")]
		public bool IsAllDay{ get; set; }


		public string TimeText{
			get{
				if (IsAllDay)
				return "All Day";
				else
					return FormatHours (StartTime.LocalDateTime.Hour) + ":" + FormatMinutes(StartTime.LocalDateTime.Minute) +
						" - " + FormatHours (EndTime.LocalDateTime.Hour) + ":" + FormatMinutes (EndTime.LocalDateTime.Minute);
			}
		}

		/// <summary>
		/// Carries the AM/PM suffix from FormatHours to the next FormatMinutes call, so each hour
		/// must be formatted just before its minutes.
		/// </summary>
		private string _hourblock;
		/// <summary>
		/// Hour 0 gives 12 AM, 12 gives 12 PM and 15 gives 3 PM, so a local 9:05 to 15:30 renders
		/// "9:05 AM - 3:30 PM".
		/// </summary>
		private string FormatHours(int hours){
			_hourblock = " AM";
			if (hours >= 12) {
				_hourblock = " PM";
				if (hours > 12)
					hours -= 12;
			}
			else if (hours == 0)
				hours = 12;

			return hours.ToString();
		}

		private string FormatMinutes(int minutes){
			string pad = "";
			if (minutes < 10)
				pad = "0";
			pad += minutes;
			pad += _hourblock;
			return pad;
		}
	}
}
