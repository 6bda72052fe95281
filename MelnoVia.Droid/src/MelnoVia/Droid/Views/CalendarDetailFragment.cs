/*
 * Shows one day's calendar events as a bound list whose rows alternate between white and the app's
 * main colour. Each row's starter icon opens the device calendar's insert screen, pre-filled with
 * that row's event. The click handler is attached as row views are added, and the event is found
 * from the row's list position at the moment of the tap. EventListAdapter adds the background
 * colours to MvxAdapter's bound rows.
 */
using System;
using System.Diagnostics;

using Akavache;

using Android.OS;
using Android.Views;

using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Binding.ExtensionMethods;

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

namespace MelnoVia.Droid.Views
{
   public class CalendarDetailFragment : BaseFragment
   {
      private MvxListView _listView;

      private CalendarEventListViewModel _model;

      public override View OnCreateView(LayoutInflater inflater,
         ViewGroup container, Bundle savedInstanceState)
      {
         base.OnCreateView(inflater, container, savedInstanceState);
         _model = ViewModel as CalendarEventListViewModel;
         
         var back = Android.Graphics.Color.White;
         var fore = Resources.GetColor(Resource.Color.zenritix_main_color);

         // The layout's root is cast to MvxListView, so FragmentMvxEventsList must have the list
         // as its root view.
         var view = this.BindingInflate(Resource.Layout.FragmentMvxEventsList, null);
         
         _listView = view as MvxListView;
         // Index 0 is white and index 1 is the main colour; EventListAdapter picks between them by
         // row position.
         _listView.Adapter = new EventListAdapter(Activity, BindingContext as IMvxAndroidBindingContext)
         {
            BackgroundColors = new Android.Graphics.Color[] { back, fore }
         };

         // The handler runs whenever a row view is added, so a recycled row that already has its
         // click handler is skipped.
         _listView.ChildViewAdded += (object sender, ViewGroup.ChildViewAddedEventArgs args) =>
         {
            Android.Util.Log.Debug("child", "click listener set");
            var starter = args.Child.FindViewById<ImageView>(Resource.Id.event_row_starter);

            if (starter.HasOnClickListeners)
            {
               return;
            }

            starter.Click += (object o, EventArgs eventArgs) =>
            {
               var position = _listView.GetPositionForView(args.Child);

               // The position comes from the list itself at the tap, so the event matches the row
               // as it is shown.
               var sourceElement = _listView.ItemsSource.ElementAt(position) as CalendarEvent;

               try
               {
                  // The extras use the calendar provider's insert keys, and times are passed as
                  // epoch milliseconds from ToCalendar().TimeInMillis. Any exception, including
                  // there being no app to handle the insert, is swallowed.
                  Intent i = new Intent(Intent.ActionInsert);

                  i.SetData (CalendarContract.Events.ContentUri);
                  i.PutExtra("title", sourceElement.Title);
                  i.PutExtra("description", sourceElement.Description);
                  i.PutExtra("allDay", sourceElement.IsAllDay);

                  i.PutExtra("beginTime", sourceElement.StartTime.ToCalendar().TimeInMillis);
                  i.PutExtra("endTime", sourceElement.EndTime.ToCalendar().TimeInMillis);

                  StartActivity (i);
               }
               catch (Exception)
               {
               }
            };

         };

         return view;
      }
   }

   /// <summary>
   /// Requires BackgroundColors to be set and non-empty before the first row is drawn, because
   /// GetView takes the row position modulo its length.
   /// </summary>
   class EventListAdapter : MvxAdapter
   {
      public EventListAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base (context, bindingContext)
      {
 
      }
      
      public Color[] BackgroundColors { get; set; }

      /// <summary>
      /// The colour follows the row position, so a row keeps its colour whatever the order views
      /// are requested in.
      /// </summary>
      private int _colorMarker = 0;
      public override View GetView(int position, View convertView, ViewGroup parent)
      {
         // The colour is set on every call, recycled views included, so a reused row never keeps
         // the colour of its previous position.
         var view = base.GetView(position, convertView, parent);
         // With two colours rows go 0, 1, 0, 1, …
         _colorMarker = position % BackgroundColors.Length;
         view.SetBackgroundColor(BackgroundColors[_colorMarker]);
         return view;
      }
   }
}
