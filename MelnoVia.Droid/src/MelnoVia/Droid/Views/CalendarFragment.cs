/*
 * Shows a month calendar and opens a day's event list when a date with events is tapped. The
 * selected date is kept in _date as epoch milliseconds and also saved in the bundle. OnCreateView
 * restores the date from the bundle first, and otherwise from _date when the view is rebuilt on
 * the same instance. A tap looks the date up in the view model's DayList2, records SelectedDay,
 * and attaches a CalendarDetailFragment built from that day's events.
 */
using System;
using System.Diagnostics;

using Akavache;

using Android.OS;
using Android.Views;

using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;

using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.ViewModels;
using MelnoVia.Core;
using Android.Media;
using MvvmCross.Binding;
using Android.Widget;
using Android.Content;
using Android.Provider;
using MelnoVia.Droid.ViewsCustom;
using System.Reactive.Linq;

using Android.Graphics;
using MvvmCross.Droid.FullFragging.Fragments;

namespace MelnoVia.Droid.Views
{
   public class CalendarFragment : BaseFragment
   {
      private const string CurrentDate = "current_date";

      private CalendarViewModel _model;

      /// <summary>
      /// -1 means no date has been tapped yet; once set, a view recreated on this instance returns
      /// to the last tapped day.
      /// </summary>
      private long _date = -1;
      private EventsCalendarView _calendar;

      public CalendarFragment()
      {
         
      }

      public override View OnCreateView(LayoutInflater inflater,
         ViewGroup container, Bundle savedInstanceState)
      {
         base.OnCreateView(inflater, container, savedInstanceState);
         _model = ViewModel as CalendarViewModel;

         var view = this.BindingInflate(Resource.Layout.FragmentCalendar, null);

         _calendar = view.FindViewById<EventsCalendarView>(Resource.Id.eventsCalendar);

         if (savedInstanceState != null && savedInstanceState.ContainsKey(CurrentDate))
         {
            // A value in the bundle takes precedence over _date.
            _calendar.Date = savedInstanceState.GetLong(CurrentDate);
         }
         else if (_date > -1)
         {
            _calendar.SetDate(_date, animate: false, center: false);
         }

         SetCalendarDaySelectedHandler(_calendar);

         return view;
      }

      void SetCalendarDaySelectedHandler(EventsCalendarView calendar)
      {
         calendar.DateChange += delegate (object sender, Android.Widget.CalendarView.DateChangeEventArgs args)
         {
            // Calendar.Instance starts at the current time, and only year, month and day are
            // replaced, so the time of day stays that of the tap.
            Java.Util.Calendar c = Java.Util.Calendar.Instance;
            c.Set(Java.Util.CalendarField.Year, args.Year);
            c.Set(Java.Util.CalendarField.Month, args.Month);
            c.Set(Java.Util.CalendarField.DayOfMonth, args.DayOfMonth);

            _date = c.TimeInMillis;

            // Android months are 0-based and DateTime months 1-based, so args.Month 0 becomes
            // month 1, January.
            DateTime selectedDate = new DateTime(args.Year, args.Month + 1, args.DayOfMonth);

            // Dates not in DayList2 do nothing, so only days that have an entry open a detail
            // page.
            if (_model.DayList2.ContainsKey(selectedDate))
            {
               _model.SelectedDay = new CalendarDay
               {
                  BaseDate = selectedDate,
                  DayEvents = _model.DayList2[selectedDate]
               };

               // DisplayName reads SelectedDay.DayText, which is why SelectedDay is assigned
               // first.
               var eventsFragment = new CalendarDetailFragment()
               {
                  ViewModel = new CalendarEventListViewModel()
                  {
                     CalendarEvents = _model.DayList2[selectedDate],
                     DisplayName = _model.SelectedDay.DayText
                  }
               };

               (Activity as BaseActivity).AttachFragments(eventsFragment, true);
            }
         };
      }

      public override void OnSaveInstanceState(Bundle outState)
      {
         base.OnSaveInstanceState(outState);

         // Saved even when IsInZenritix returns early in the base class.
         outState.PutLong(CurrentDate, _calendar.Date);
      }
   }
}
