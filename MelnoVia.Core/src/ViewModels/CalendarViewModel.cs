/*
 * Turns a page's JSON schedule into one CalendarDay per local date for a calendar view. Init
 * deserializes the events and builds a run of consecutive days. The run starts on the first
 * event's date and ends at the later of the latest end time and sixty days from now. Each event is
 * attached to every day it spans, and the visible begin and end dates get 30 days of padding.
 * Assigning DayList also rebuilds DayList2, a lookup holding only the days that have events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoVia.Core.Models;
using MelnoVia.Core.JSONClasses;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using FluentDateTime;
using FluentDateTimeOffset;

namespace MelnoVia.Core.ViewModels
{
    public class CalendarViewModel : ZenritixViewModelBase
    {
        private IEnumerable<CalendarDay> _dayList;
        private Dictionary<DateTime, IList<CalendarEvent>> _dayList2;
        private DateTimeOffset _calendarBeginDate;
        private DateTimeOffset _calendarEndDate;
        private CalendarDay _selectedDay;

        public IEnumerable<CalendarDay> DayList
        {
            get
            {
                return _dayList;
            }

            set
            {
                _dayList = value;
                RaisePropertyChanged(() => DayList);
                // Keys are BaseDate.Date, and they are distinct because Init creates one day per
                // consecutive date. Days with null or empty DayEvents are left out. DayList
                // listeners are notified before this lookup is replaced.
                DayList2 = _dayList.Where(calendarDay => calendarDay.DayEvents != null && calendarDay.DayEvents.Any()).ToDictionary(calendarDay => calendarDay.BaseDate.Date, calendarDay => calendarDay.DayEvents);
            }
        }

        public Dictionary<DateTime, IList<CalendarEvent>> DayList2
        {
            get
            {
                return _dayList2;
            }

            set
            {
                _dayList2 = value;
                RaisePropertyChanged(() => DayList2);
            }
        }

		public DateTimeOffset CalendarBeginDate
		{
			get { return _calendarBeginDate.ToUniversalTime(); }
			// Stored in UTC and snapped to the first day of that month, so a value of Jan 30
			// becomes Jan 1. The getter returns UTC.
			set { _calendarBeginDate = value.ToUniversalTime().FirstDayOfMonth();  RaisePropertyChanged(() => CalendarBeginDate); }
		}

		public DateTimeOffset CalendarEndDate
		{
            get { return _calendarEndDate.ToLocalTime(); }
            // Stored in UTC and snapped to the last day of that month. The getter returns it
            // converted to local time.
            set { _calendarEndDate = value.ToUniversalTime().LastDayOfMonth(); RaisePropertyChanged(() => CalendarEndDate); }
		}
			
		public CalendarDay SelectedDay
		{
			get { return _selectedDay; }
			set 
            { 
                _selectedDay = value;
                RaisePropertyChanged(() => SelectedDay); 
            }
		}

		public override void Init(ZenritixPage customPageConfig)
		{
			base.Init(customPageConfig);

			var converter = Mvx.Resolve<IMvxJsonConverter>();
			// Sorted by StartTime so that First() below gives the earliest start, which becomes
			// day zero of the list.
			var calendarEvents = converter.DeserializeObject<ScheduleTemplate>(customPageConfig.PageData).Events.OrderBy(ce => ce.StartTime).ToList();

            // build the calendar days based on the date selections and events.
            // will have to generate days with null events

            DateTime min;
            DateTimeOffset max;
            DateTime latest = DateTime.Now.AddDays(60);

            if (calendarEvents.Any())
            {
                min = calendarEvents.First().StartTime.LocalDateTime.Midnight();
                max = calendarEvents.Select(cd => cd.EndTime).Max();
                max = max < latest ? latest : max; // show at least two months
            }
            else
            {
                // With no events the list covers only today.
                min = DateTime.Now.Midnight();
                max = DateTime.Now.EndOfDay();
            }

            // Counts whole days between min and max plus one. With min at Mar 1 00:00 and max at
            // Apr 30 14:00 this gives 60 + 1 = 61 days, indices 0 to 60. With no events, midnight
            // to end of today gives 0 + 1 = 1.
            var totalNumberOfDays = (max - min).Days + 1;

            List<CalendarDay> days = new List<CalendarDay>(totalNumberOfDays);
            for (int i = 0; i < totalNumberOfDays; i++)
            {
				days.Insert(i, new CalendarDay { BaseDate = min.AddDays(i) });
            }

            foreach (var ev in calendarEvents)
            {
                DateTime startDate = ev.StartTime.LocalDateTime.Midnight();
                DateTime endDate = ev.EndTime.LocalDateTime.EndOfDay();

                var indexOfStartDay = (startDate - min).Days;
                // A single-day event gives 0, because midnight to the end of that day is under 24
                // hours, so the loop below still runs once. An event from Mar 3 to Mar 4 gives 1,
                // so the loop runs twice.
                var eventDurationInDays = (endDate - startDate).Days;

                int start = indexOfStartDay;
                int range = 0;
                while (eventDurationInDays >= 0)
                {
                    // Days past the end of the list are skipped rather than added. start is not
                    // negative, because events are sorted and min is the first event's day.
                    if (start + range < totalNumberOfDays && start < totalNumberOfDays)
                    {
                        // DayEvents stays null for days with no events, and the list is created on
                        // first use.
                        if (days[start + range].DayEvents == null)
                            days[start + range].DayEvents = new List<CalendarEvent>();
                        
                        days[start + range].DayEvents.Add(ev);
                    }

                    eventDurationInDays--;
                    range++;
                }
            }

            if (days.Any())
            {
				// Pads the visible range by 30 days on each side before the setters snap it to
				// month boundaries.
				CalendarBeginDate = min.AddDays(-30);
				CalendarEndDate = max.AddDays(30);
            }
            else
            {
                CalendarBeginDate = DateTime.UtcNow;
                CalendarEndDate = DateTime.UtcNow;
            }


            DayList = days;

		}
    }
}
