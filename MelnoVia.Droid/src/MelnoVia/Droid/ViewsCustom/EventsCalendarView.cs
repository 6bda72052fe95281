/*
 * Extends the platform CalendarView by swapping the adapter of its inner week list for a wrapper
 * that builds custom week rows. Each row draws day numbers, a highlight around the selected day
 * and a circle on days that have entries in the bound dictionary. Init finds the inner ListView,
 * the month label and the day-name header beside it, installs the wrapper, and moves to the
 * current time clamped to the min/max range. List scrolling drives OnScroll, which updates the
 * shown month, and scroll-state changes are posted with a delay to ScrollStateRunnable, which
 * snaps the list to a week edge. The view, the adapter and every row's Init all reuse the one
 * mTempDate calendar as scratch, so its value only holds right after it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Format;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Util;
using MvvmCross.Binding.Attributes;
using MelnoVia.Core.Models;
using Calendar = Java.Util.Calendar;

namespace MelnoVia.Droid.ViewsCustom
{
    /// <summary>
    /// Extended CalendarView
    /// </summary>
    public class EventsCalendarView : CalendarView
    {
        /// <summary>
        /// The number of days in a week.
        /// </summary>
        public const int mDaysPerWeek = 7;
        /// <summary>
        /// Constant false, so the week-number label in the header stays hidden and DrawBackground's
        /// week-number indent never applies.
        /// </summary>
        private const bool mShowWeekNumber = false;
        /// <summary>
        /// Each row's height is the list's inner height divided by this, and GoTo treats this many
        /// consecutive positions as the visible window.
        /// </summary>
        private const int mShownWeekCount = 6;
        /// <summary>
        /// When scrolling up, OnScroll reads the month from the row this many rows below the top
        /// one, plus one more when the top row is nearly gone.
        /// </summary>
        private static readonly int SCROLL_HYST_WEEKS = 2;
        private static readonly long MILLIS_IN_DAY = 86400000L;
        private static readonly int DAYS_PER_WEEK = 7;
        /// <summary>
        /// Pixel threshold: a top row whose bottom edge is above this is treated as scrolled off,
        /// and OnScroll looks one row further down.
        /// </summary>
        int mWeekMinVisibleHeight = 12;
        /// <summary>
        /// 7 × 86,400,000 = 604,800,000 ms; GetWeeksSinceMinDate divides by this to count weeks.
        /// </summary>
        private static readonly long MILLIS_IN_WEEK = DAYS_PER_WEEK*MILLIS_IN_DAY;
        private static readonly int GOTO_SCROLL_DURATION = 1000;
        private static readonly int UNSCALED_LIST_SCROLL_TOP_OFFSET = 2;
        private static readonly int UNSCALED_BOTTOM_BUFFER = 20;
        private static readonly int SCROLL_CHANGE_DELAY = 40;
        /// <summary>
        /// Rows always start on Sunday whatever the locale; GetWeeksSinceMinDate, the week count
        /// and each row's first day all assume this.
        /// </summary>
        private const int mFirstDayOfWeek = Calendar.Sunday;
        private ListView mListView;
        private long mPreviousScrollPosition;
        private bool mIsScrollingUp;
        private int mCurrentMonthDisplayed;
        private int mCurrentYearDisplayed;
        private ScrollState mPreviousScrollState;
        private ScrollState mCurrentScrollState;
        private TextView mMonthName;
        private WeeksAdapterWrapper mAdapter;
        private string[] mDayLabels;
        private ViewGroup mDayNamesHeader;
        /// <summary>
        /// Scratch calendar used by GoTo to hold the first day of the target month.
        /// </summary>
        private Calendar mFirstDayOfMonth = Calendar.GetInstance(Locale.Default);
        /// <summary>
        /// Shared scratch calendar that SetDate, OnTouch, GetDayFromLocation and
        /// WeekViewEmulator.Init all overwrite; never read it after another of these may have run.
        /// </summary>
        private Calendar mTempDate;
        /// <summary>
        /// Pixel defaults that Init replaces with the dp values scaled to the display density.
        /// </summary>
        private int mListScrollTopOffset = 2;
        private int mBottomBuffer = 20;
        private static readonly int ADJUSTMENT_SCROLL_DURATION = 500;
        /// <summary>
        /// A single instance serves every scroll-state change, so each call replaces the state
        /// stored by the one before it.
        /// </summary>
        private ScrollStateRunnable mScrollStateChangedRunnable = new ScrollStateRunnable();

        /// <summary>
        /// Each read builds a new Calendar from MinDate, so changing the returned object does not
        /// change the view; assigning goes through the MinDate override and its side effects.
        /// </summary>
        public Calendar mMinDate {
            get {
                Calendar result = Calendar.GetInstance(Locale.Default);
                result.TimeInMillis = MinDate;
                return result;
            }
            set { MinDate = value.TimeInMillis; }
        }

        /// <summary>
        /// Same pattern as mMinDate: a new Calendar per read, and assigning runs the MaxDate
        /// override.
        /// </summary>
        public Calendar mMaxDate
        {
            get
            {
                Calendar result = Calendar.GetInstance(Locale.Default);
                result.TimeInMillis = MaxDate;
                return result;
            }
            set { MaxDate = value.TimeInMillis; }
        }

        /// <summary>
        /// Stored on the adapter; rows look up each day by the date part of its local time, so keys
        /// that carry a time of day never match. Setting it redraws all rows.
        /// </summary>
        [MvxSetToNullAfterBinding]
        public Dictionary<DateTime, IList<CalendarEvent>> ItemsSource {
            get { return mAdapter.ItemsSource;}
            set { mAdapter.ItemsSource = value; mAdapter.NotifyDataSetChanged(); }
        }

        public List<Calendar> Events { get; set; }

        /// <summary>
        /// Every constructor calls Init after the base constructor, because Init looks up views
        /// that the base CalendarView creates.
        /// </summary>
        public EventsCalendarView(Context context)
			: base(context) {
            Init();
		}

		public EventsCalendarView(Context context, IAttributeSet attrs)
			: base(context, attrs) {
            Init();
		}

		public EventsCalendarView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle) {
            Init();
		}

		private void Init()
		{
            // Finds the inner week list by the platform list id; the next lines depend on it being
            // present.
            mListView = FindViewById<ListView>(global::Android.Resource.Id.List);
            var oldAdapter = mListView.Adapter;
            // The wrapper uses the old adapter only to answer GetItem and GetItemId; row count and
            // row views come from the wrapper itself.
            mAdapter = new WeeksAdapterWrapper(oldAdapter, this);
            mListView.Adapter = mAdapter;
            // Relies on the base layout order: the month label is the first child of the list's
            // parent and the day-name header is the second.
            mMonthName = ((mListView.Parent as ViewGroup).GetChildAt(0)) as TextView;
            mMonthName.SetTextColor(Color.Black);
            mDayNamesHeader = (mListView.Parent as ViewGroup).GetChildAt(1) as ViewGroup;
            // -1 means no text appearance, so the day labels get a fixed dark gray.
            SetUpHeader(-1);

            // Converts 2 dp and 20 dp to pixels; at a density of 2.0 they become 4 and 40.
            mListScrollTopOffset = (int) TypedValue.ApplyDimension(ComplexUnitType.Dip,
                UNSCALED_LIST_SCROLL_TOP_OFFSET, Resources.DisplayMetrics);

            mBottomBuffer =
                (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, UNSCALED_BOTTOM_BUFFER, Resources.DisplayMetrics);

            mListView.Scroll += (sender, args) =>
            {
                OnScroll(args.View, args.FirstVisibleItem, args.VisibleItemCount, args.TotalItemCount);
            };
            mListView.ScrollStateChanged += (sender, args) =>
            {
                OnScrollStateChanged(args.View, args.ScrollState);
            };

            // Clamping to the range keeps GoTo from throwing, and forceScroll makes it position
            // the list and set the header even when the week index already falls inside the
            // window.
            mTempDate = Calendar.GetInstance(Locale.Default);
            mTempDate.TimeInMillis = JavaSystem.CurrentTimeMillis();
            if (mTempDate.BeforeDate(mMinDate)) {
                GoTo(mMinDate, false, true, true);
            }
            else if (mMaxDate.BeforeDate(mTempDate)) {
                GoTo(mMaxDate, false, true, true);
            }
            else {
                GoTo(mTempDate, false, true, true);
            }
		}


        /// <summary>
        /// Fills the day-name header with the locale's shortest weekday names, Sunday first,
        /// matching the Sunday-first rows.
        /// </summary>
        private void SetUpHeader(int weekDayTextAppearanceResId)
        {
            mDayLabels = new string[DAYS_PER_WEEK];
            // i runs from Sunday (1) to Saturday (7), so label j = 0 is Sunday and j = 6 is
            // Saturday.
            for (int i = Calendar.Sunday, j = 0; i < Calendar.Sunday + DAYS_PER_WEEK; i++, j++) {
                int day = i > Calendar.Saturday ? i - Calendar.Saturday : i;
                mDayLabels[j] = DateUtils.GetDayOfWeekString(day, AbbreviationLength.Shortest);
            }

            // Child 0 of the header is the week-number column.
            TextView label = (TextView)mDayNamesHeader.GetChildAt(0);
            if (mShowWeekNumber) {
                label.Visibility = ViewStates.Visible;
            }
            else {
                label.Visibility = ViewStates.Gone;
            }

            // Children 1 to 7 take the day labels in order; any children after the seventh are
            // hidden.
            for (int i = 1, count = mDayNamesHeader.ChildCount; i < count; i++) {
                label = (TextView)mDayNamesHeader.GetChildAt(i);
                if (weekDayTextAppearanceResId > -1) {
                    label.SetTextAppearance(Context, weekDayTextAppearanceResId);
                }
                else
                {
                    label.SetTextColor(new Color(68, 68, 68));
                }
                if (i < DAYS_PER_WEEK + 1) {
                    label.Text = mDayLabels[i - 1];
                    label.Visibility = ViewStates.Visible;
                }
                else {
                    label.Visibility = ViewStates.Gone;
                }
            }
            mDayNamesHeader.Invalidate();
        }

        /// <summary>
        /// Works out the scroll direction from a position value and moves the month header once a
        /// row of the next or previous month comes into the reading position.
        /// </summary>
        private void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) {
            var child = (WeekViewEmulator) view.GetChildAt(0);
            if (child == null) {
                return;
            }

            // A value that changes as the list moves. Example: rows 100 px high, first visible
            // position 3, top row bottom at 40 gives 3 × 100 − 40 = 260.
            var scrollPosition = view.FirstVisiblePosition*child.Height - child.Bottom;

            if (scrollPosition < mPreviousScrollPosition) {
                mIsScrollingUp = true;
            }
            else if (scrollPosition > mPreviousScrollPosition) {
                mIsScrollingUp = false;
            }
            else {
                // An unchanged value returns before the previous position and state are updated.
                return;
            }

            // If the top row shows less than mWeekMinVisibleHeight pixels, the row after it is
            // used instead.
            var offset = child.Bottom < mWeekMinVisibleHeight ? 1 : 0;

            // Scrolling up reads the first day of a row SCROLL_HYST_WEEKS below the top; scrolling
            // down reads the last day of the top row, or of the next row if the top one is nearly
            // gone.
            if (mIsScrollingUp) {
                child = (WeekViewEmulator) view.GetChildAt(SCROLL_HYST_WEEKS + offset);
            }
            else if (offset != 0) {
                child = (WeekViewEmulator) view.GetChildAt(offset);
            }

            int monthOfDay;
            if (mIsScrollingUp){
                monthOfDay = child.getMonthOfFirstWeekDay();
            }
            else{
                monthOfDay = child.getMonthOfLastWeekDay();
            }
            int monthDiff;
            // Months are 0 to 11, so going from December to January counts as +1 and from January
            // to December as −1 instead of ±11.
            if (mCurrentMonthDisplayed == 11 && monthOfDay == 0){
                monthDiff = 1;
            }
            else if (mCurrentMonthDisplayed == 0 && monthOfDay == 11){
                monthDiff = -1;
            }
            else{
                monthDiff = monthOfDay - mCurrentMonthDisplayed;
            }

            // Only a change in the direction of travel moves the header. getFirstDay returns the
            // row's stored Calendar itself, so the Add below also moves that row's first day.
            if ((!mIsScrollingUp && monthDiff > 0) || (mIsScrollingUp && monthDiff < 0)) {
                Calendar firstDay = child.getFirstDay();
                if (mIsScrollingUp) {
                    firstDay.Add(CalendarField.Date, -DAYS_PER_WEEK);
                }
                else {
                    firstDay.Add(CalendarField.Date, DAYS_PER_WEEK);
                }
                SetMonthDisplayed(firstDay);
            }
            // Saved for the next call; the current scroll state, set by the delayed handler,
            // becomes the previous one.
            mPreviousScrollPosition = scrollPosition;
            mPreviousScrollState = mCurrentScrollState;
        }

        /// <summary>
        /// Hides the base event with a delegate property that SetSelectedDay invokes; handlers
        /// added to the base event are not called by this code.
        /// </summary>
        public new System.EventHandler<CalendarView.DateChangeEventArgs> DateChange { get; set; }

        /// <summary>
        /// The base call runs first, then the wrapper is moved to the same day. It returns early if
        /// that day is already selected; otherwise GoTo selects it and scrolls when needed.
        /// </summary>
        public override void SetDate(long date, bool animate, bool center)
        {
            base.SetDate(date, animate, center);
            mTempDate.TimeInMillis = date;
            if (IsSameDate(mTempDate, mAdapter.SelectedDate.TimeInMillis)) {
                return;
            }
            GoTo(mTempDate, animate, true, center);            
            
        }

        public override long MaxDate { 
            get { return base.MaxDate; }
            set {
                // Assigning the same calendar day again does nothing, even if the time of day
                // differs.
                if (IsSameDate(mMaxDate, value)) return;

                base.MaxDate = value;
                // The new maximum changes the number of rows, so the count is rebuilt before any
                // scrolling.
                mAdapter.updateWeekCount();
                // A selection past the new maximum is moved to the maximum through SetDate, which
                // selects it and scrolls; otherwise the current selection is brought back into
                // view without forcing a scroll.
                if (mAdapter.SelectedDate.AfterDate(mMaxDate)){
                    SetDate(mMaxDate.TimeInMillis, false, false);
                    return;
                }
                GoTo(mAdapter.SelectedDate, false, true, false);
            }
        }

        public override long MinDate { 
            get { return base.MinDate; }
            set {
                // Same-day values are ignored, as in the MaxDate setter.
                if (IsSameDate(mMinDate, value))
                    return;

                base.MinDate = value;
                if (mAdapter.SelectedDate.BeforeDate(mMinDate))
                    mAdapter.SetSelectedDay(mMinDate);
                // The selected week is recounted from the new minimum, so the selection must not
                // precede it.
                mAdapter.updateWeekCount();

                if (mAdapter.SelectedDate.BeforeDate(mMinDate)){
                    SetDate(mTempDate.TimeInMillis, false, false);
                    return;
                }
                GoTo(mAdapter.SelectedDate, false, true, false);
            }
        }

		/// <summary>
		/// Compares only the year and the day of year in the default time zone, so two times on the
		/// same local day match; e.g. morning and evening of one day are equal.
		/// </summary>
		private bool IsSameDate(Calendar firstDate, long secondDate)
		{
			var cal = Calendar.GetInstance(Locale.Default);
            cal.TimeInMillis = secondDate;
			return (firstDate.Get(CalendarField.DayOfYear) == cal.Get(CalendarField.DayOfYear)
			&&firstDate.Get(CalendarField.Year) == cal.Get(CalendarField.Year));
		}

		/// <summary>
		/// Changing the month or year updates the adapter's focus month, which greys days of other
		/// months, and sets the label to month and year with no day of month.
		/// </summary>
		private void SetMonthDisplayed(Calendar calendar)
		{
            var newMonthDisplayed = calendar.Get(CalendarField.Month);
            var newYearDisplayed = calendar.Get(CalendarField.Year);
            // Only a change of the month or the year relabels the header and refocuses the rows.
            if (mCurrentMonthDisplayed != newMonthDisplayed || mCurrentYearDisplayed != newYearDisplayed) {
                mCurrentMonthDisplayed = newMonthDisplayed;
                mCurrentYearDisplayed = newYearDisplayed;
                mAdapter.SetFocusMonth(mCurrentMonthDisplayed);
                var millis = calendar.TimeInMillis;
                var newMonthName = DateUtils.FormatDateRange(Context, millis, millis,
                    FormatStyleFlags.ShowDate | FormatStyleFlags.NoMonthDay | FormatStyleFlags.ShowYear);
                mMonthName.Text = newMonthName;
                mMonthName.Invalidate();
            }
		}

        
        
        /// <summary>
        /// Throws IllegalArgumentException when the date is outside the min/max range, so callers
        /// clamp first.
        /// </summary>
        private void GoTo(Calendar date, bool animate, bool setSelected, bool forceScroll)
        {
            if (date.BeforeDate(mMinDate) || date.AfterDate(mMaxDate)) {
                throw new IllegalArgumentException("Time not between " + mMinDate.Time
                    + " and " + mMaxDate.Time);
            }

            // The first fully visible week: a top row partly scrolled off (Top < 0) does not
            // count. Example: first visible 10 with Top −5 gives firstPos 11 and lastPos 16.
            var firstPos = mListView.FirstVisiblePosition;
            View firstView = mListView.GetChildAt(0);
            if (firstView != null && firstView.Top < 0) {
                firstPos++;
            }
            var lastPos = firstPos + mShownWeekCount - 1;
            // If the top row sits lower than mBottomBuffer, the last of the six rows is taken as
            // not fully visible.
            if (firstView != null && firstView.Top > mBottomBuffer) {
                lastPos--;
            }
            if (setSelected) {
                mAdapter.SetSelectedDay(date);
            }

            // Scrolls only when the date's week is outside the window or forceScroll is set, and
            // then aims at the week that holds the first of its month, so the month starts at the
            // top of the list.
            var viewIndex = GetWeeksSinceMinDate(date);
            if ((viewIndex < firstPos || viewIndex > lastPos) | forceScroll) {
                mFirstDayOfMonth.TimeInMillis = date.TimeInMillis;
                mFirstDayOfMonth.Set(CalendarField.Date, 1);
                SetMonthDisplayed(mFirstDayOfMonth);
                if (mFirstDayOfMonth.BeforeDate(mMinDate)) {
                    // If the first of the month lies before the minimum date, row 0 is the target
                    // instead, since GetWeeksSinceMinDate throws on earlier dates.
                    viewIndex = 0;
                }
                else {
                    viewIndex = GetWeeksSinceMinDate(mFirstDayOfMonth);
                }
                // Marks the previous state as non-idle so the following Idle state runs the
                // snapping adjustment in ScrollStateRunnable.
                mPreviousScrollState = ScrollState.Fling;
                if (animate) {
                    mListView.SmoothScrollToPositionFromTop(viewIndex, mListScrollTopOffset, GOTO_SCROLL_DURATION);
                }
                else {
                    mListView.SetSelectionFromTop(viewIndex, mListScrollTopOffset);
                    // After the jump, Idle is reported here so the snap handling runs for the new
                    // position.
                    OnScrollStateChanged(mListView, ScrollState.Idle);
                }
            }
            else if (setSelected){
                // When the week is already in view, the header follows the selected date itself.
                SetMonthDisplayed(date);
            }
        }


		/// <summary>
		/// Returns the zero-based row index of the Sunday-first week that holds date, counting from
		/// the week of the minimum date; throws if date is before the minimum.
		/// </summary>
		private int GetWeeksSinceMinDate(Calendar date)
		{
            if (date.BeforeDate(mMinDate)) {
                throw new IllegalArgumentException("fromDate: " + mMinDate.Time + " does not precede toDate: " + date.Time);
            }
            // Adding each zone offset compares local wall-clock times, so a daylight-saving change
            // does not shift the day count.
            var dateMillis = date.TimeInMillis + date.TimeZone.GetOffset(date.TimeInMillis);
            var minDateMillis = mMinDate.TimeInMillis + mMinDate.TimeZone.GetOffset(mMinDate.TimeInMillis);
            // Moves the start back to the Sunday of the minimum's week. Example: minimum on
            // Wednesday (4) gives 3 days; a date 4 days later gives (4 + 3) / 7 = 1, the second
            // row.
            var initialOffset = (mMinDate.Get(CalendarField.DayOfWeek) - mFirstDayOfWeek)*MILLIS_IN_DAY;
			var weekOffset = (dateMillis - minDateMillis + initialOffset)/MILLIS_IN_WEEK;
            return (int)weekOffset;
		}

        /// <summary>
        /// Hands the change to the shared runnable, which acts on it after a short delay.
        /// </summary>
        private void OnScrollStateChanged(AbsListView view, ScrollState scrollState) {
            mScrollStateChangedRunnable.DoScrollStateChange(this, view, scrollState);
        }    

		/// <summary>
		/// Delayed handler for scroll-state changes that records the current state and, when a
		/// scroll or fling ends, snaps the list so a row edge lines up with the top offset.
		/// </summary>
		class ScrollStateRunnable {
            private EventsCalendarView mCalView;
            private AbsListView mView;
            private ScrollState mNewState;

			public void DoScrollStateChange(EventsCalendarView calendarView, AbsListView view, ScrollState scrollState)
			{
				 this.mView = view;
				 this.mNewState = scrollState;
				 this.mCalView = calendarView;

                // Each state change is handled on the UI thread after SCROLL_CHANGE_DELAY, and the
                // fields above are overwritten by the next call.
                view.PostDelayed(Run, SCROLL_CHANGE_DELAY);
            }

			 private void Run()
			 {
				 // OnScroll reads this to set mPreviousScrollState.
				 mCalView.mCurrentScrollState = mNewState;
				 // Fix the position after a scroll or a fling ends
				 if (mNewState == ScrollState.Idle
						 && mCalView.mPreviousScrollState != ScrollState.Idle)
				 {
					 var child = mView.GetChildAt(0);
					 if (child == null) {
						 // The view is no longer visible, just return
						 return;
					 }
					 // How much of the top row still lies below the offset line. Example: height
					 // 100, bottom 60, offset 4 gives dist 56; scrolling up moves by −44 so the
					 // row's top sits at 4, and scrolling down moves by 56 so its bottom sits at
					 // 4.
					 var dist = child.Bottom - mCalView.mListScrollTopOffset;
					 if (dist > mCalView.mListScrollTopOffset)
					 {
						 if (mCalView.mIsScrollingUp)
						 {
							 mView.SmoothScrollBy(dist - child.Height, ADJUSTMENT_SCROLL_DURATION);
						 }
						 else
						 {
							 mView.SmoothScrollBy(dist, ADJUSTMENT_SCROLL_DURATION);
						 }
					 }
				 }
				 // Stored so that a later Idle without a scroll in between does not trigger
				 // another adjustment.
				 mCalView.mPreviousScrollState = mNewState;
			}

		}

        /// <summary>
        /// Supplies one row per week from the minimum to the maximum date, keeps the selected date,
        /// its week and the focused month, and serves as the touch listener that turns taps into
        /// selections.
        /// </summary>
        class WeeksAdapterWrapper : BaseAdapter, Android.Views.View.IOnTouchListener {

			private readonly IListAdapter _weekAdapter;
            private readonly EventsCalendarView mCalView;
            private int mSelectedWeek;

            private int mFocusedMonth;

		    private int mTotalWeekCount;

            public Calendar SelectedDate { get; private set; }

            public Dictionary<DateTime, IList<CalendarEvent>> ItemsSource { get; set; }

            public WeeksAdapterWrapper(IListAdapter weekAdapter, EventsCalendarView calendarView)
            {
                this._weekAdapter = weekAdapter;
                mCalView = calendarView;
                // The selection starts at the current time; the constructor works out its week and
                // the total row count.
                this.SelectedDate = Calendar.Instance;
                this.mSelectedWeek = this.mCalView.GetWeeksSinceMinDate(SelectedDate);
                this.updateWeekCount();
            }

			/// <summary>
			/// Recounts the selected week and the total rows. Example: minimum on Wednesday and
			/// maximum 10 days later gives (10 + 3) / 7 = 1, plus 1 because the ends are not
			/// Sundays, so 2 rows.
			/// </summary>
			public void updateWeekCount()
			{
                mSelectedWeek = mCalView.GetWeeksSinceMinDate(SelectedDate);
                mTotalWeekCount = mCalView.GetWeeksSinceMinDate(mCalView.mMaxDate);
                if (mCalView.mMinDate.Get(CalendarField.DayOfWeek) != mFirstDayOfWeek
                || mCalView.mMaxDate.Get(CalendarField.DayOfWeek) != mFirstDayOfWeek) {
                    mTotalWeekCount++;
                }
                NotifyDataSetChanged();
			}

			/// <summary>
			/// Copies the time into the existing SelectedDate object, so anyone holding that object
			/// sees the change. Week, focus month and a refresh follow only when the day differs,
			/// but DateChange is raised on every call.
			/// </summary>
			public void SetSelectedDay(Calendar selectedDay)
			{
				if (selectedDay.Get(CalendarField.DayOfYear) != SelectedDate.Get(CalendarField.DayOfYear)
				    || selectedDay.Get(CalendarField.Year) != SelectedDate.Get(CalendarField.Year))
				{
					SelectedDate.TimeInMillis = selectedDay.TimeInMillis;
					mSelectedWeek = mCalView.GetWeeksSinceMinDate(SelectedDate);
					mFocusedMonth = SelectedDate.Get(CalendarField.Month);
					NotifyDataSetChanged();
				}

				if (mCalView != null && mCalView.DateChange != null)
				{
                    // The event's sender is the adapter, and the month comes from Calendar and so
                    // counts from 0.
                    mCalView.DateChange(this, new CalendarView.DateChangeEventArgs(mCalView, mCalView.mAdapter.SelectedDate.Get(CalendarField.Year),
                        mCalView.mAdapter.SelectedDate.Get(CalendarField.Month), mCalView.mAdapter.SelectedDate.Get(CalendarField.Date)));
				}
			}

            public override int Count
            {
                get { return mTotalWeekCount; }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                return _weekAdapter.GetItem(position);
            }

		    public override long GetItemId(int position)
            {
                return _weekAdapter.GetItemId(position);
            }

            /// <summary>
            /// Builds a new row for every position and ignores convertView. Init must run before
            /// Events is set, because the Events setter starts from the first day that Init
            /// computes.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent) {
                var listItem = new WeekViewEmulator(mCalView.Context);

			    // Only the row of the selected week gets a weekday; every other row gets −1, which
			    // means no highlight.
			    var selectedWeekDay = (mSelectedWeek == position) ? SelectedDate.Get(CalendarField.DayOfWeek) : -1;
                listItem.Init(mCalView, position, selectedWeekDay, mFocusedMonth);
                listItem.Events = ItemsSource;
                listItem.SetOnTouchListener(this);
                return listItem;
            }

			/// <summary>
			/// Redraws rows only when the focused month really changes.
			/// </summary>
			public void SetFocusMonth(int month)
			{
				if (mFocusedMonth == month)
				{
					return;
				}
				mFocusedMonth = month;
				NotifyDataSetChanged();
			}

            /// <summary>
            /// Returns false for moves, cancels and any event while the list is disabled; a
            /// released finger is turned into a date through mTempDate.
            /// </summary>
            bool Android.Views.View.IOnTouchListener.OnTouch(View v, MotionEvent e)
            {
                var weekView = v as WeekViewEmulator;
                if (e.Action == MotionEventActions.Down) {
                    // This is so the day the user touched gets the focus in OnTouch event.
                    return true;
                }

                if (!mCalView.mListView.Enabled || e.Action != MotionEventActions.Up) {
                    return false;
                }

                // If the touch is not on a day, the day won't be set.
                if (weekView != null && !weekView.GetDayFromLocation(e.GetX(), mCalView.mTempDate)) {
                    return true;
                }
                // Taps on days outside the range are consumed but change nothing.
                if (mCalView.mTempDate.BeforeDate(mCalView.mMinDate)
                        || mCalView.mTempDate.AfterDate(mCalView.mMaxDate)) {
                    return true;
                }
                // The header is updated before the selection, and SetSelectedDay then raises
                // DateChange.
                mCalView.SetMonthDisplayed(mCalView.mTempDate);
                SetSelectedDay(mCalView.mTempDate);
                return true;
            }

            /// <summary>
            /// No position is enabled, so the list handles no item clicks; selection comes only
            /// through OnTouch.
            /// </summary>
            public override bool IsEnabled(int position) {
                return false;
            }
        }

        /// <summary>
        /// One week row drawn by hand: its height is fixed in Init, its width comes from the
        /// parent, and its day cells divide that width into seven equal parts.
        /// </summary>
        class WeekViewEmulator : View {

            /// <summary>
            /// Used directly as the Paint text size, so it is in pixels and not scaled to the
            /// display density.
            /// </summary>
            private int mDateTextSize = 44;
            private int mFocusedMonthDateColor = (int)Color.Black;

            private int mSelectedWeekBackgroundColor = (int)new Color(66, 126, 217, 115);
            private int mWeekNumberColor = (int)Color.Gray;

            private int mUnfocusedMonthDateColor = (int)Color.LightGray;
            private int mWeekSeparatorLineColor = (int)Color.DarkGray;

            private int mWeekSeparatorLineWidth;
            private Drawable mSelectedDateVerticalBar;

			private int mSelectedDateVerticalBarWidth;
            private EventsCalendarView mCalView;
			private ListView mListView;
			private Calendar mMinDate;
			private Calendar mMaxDate;
            private string[] mDayNumbers;
			private bool[] mFocusDay;
			private Calendar mFirstDay;
			private readonly Rect mTempRect = new Rect();
			private readonly Paint mDrawPaint = new Paint();
			private readonly Paint mMonthNumDrawPaint = new Paint();
			private int mWidth;
			private int mHeight;
			private bool mHasSelectedDay;
			private int mNumCells;
            private int mMonthOfFirstWeekDay = -1;
			private int mLastWeekDayMonth = -1;
			private int mWeek = -1;
			private int mSelectedDay = -1;
			private int mSelectedLeft = -1;
			private int mSelectedRight = -1;

            private List<CalendarDay> _events;

            protected WeekViewEmulator(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            { }

            public WeekViewEmulator(Context context)
                : base(context)
            { }

            public WeekViewEmulator(Context context, IAttributeSet attrs)
                : base(context, attrs)
            { }

            public WeekViewEmulator(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
            { }


			/// <summary>
			/// Sets up the row for week weekNumber counted from the minimum date: its height, its
			/// seven day labels, which days belong to the focused month, and the months of its
			/// first and last day.
			/// </summary>
			public void Init(EventsCalendarView calendarView, int weekNumber, int selectedWeekDay, int focusedMonth)
			{
				// Depends on the list's height at the moment the row is built; a list not yet laid
				// out has height 0.
				mHeight = (calendarView.mListView.Height - calendarView.mListView.PaddingTop - calendarView.mListView.PaddingBottom)/(mShownWeekCount);
				setPaintProperties();
                mCalView = calendarView;
                mWeekSeparatorLineWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 1, Resources.DisplayMetrics);

                mSelectedDateVerticalBarWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 3, Resources.DisplayMetrics);
                mSelectedDateVerticalBar = Resources.GetDrawable(Resource.Drawable.calendar_view_week_selected_date_vertical_bar);

				mSelectedDay = selectedWeekDay;
				mHasSelectedDay = (mSelectedDay != -1);
				mNumCells = mDaysPerWeek;
				mWeek = weekNumber;
                mCalView.mTempDate.TimeInMillis = mCalView.mMinDate.TimeInMillis;
				// Moves forward weekNumber weeks from the minimum date, then back to that week's
				// Sunday. Example: minimum on Wednesday, week 2: the same weekday two weeks on,
				// diff 1 − 4 = −3, lands on Sunday.
				mCalView.mTempDate.Add(CalendarField.WeekOfYear, mWeek);
				mCalView.mTempDate.FirstDayOfWeek = mFirstDayOfWeek;

				mDayNumbers = new string[mNumCells];
				mFocusDay = new bool[mNumCells];
				// Calculate the day numbers and focus for each position
				var i = 0;
				var diff = (mCalView.mTempDate.FirstDayOfWeek - mCalView.mTempDate.Get(CalendarField.DayOfWeek));
				mCalView.mTempDate.Add(CalendarField.Date, diff);
				mFirstDay = (Calendar) mCalView.mTempDate.Clone();
				mMonthOfFirstWeekDay = mCalView.mTempDate.Get(CalendarField.Month);

				for (;i < mNumCells;i++)
				{
                    mFocusDay[i] = (mCalView.mTempDate.Get(CalendarField.Month) == focusedMonth);
					// Days outside the range keep their cell but get an empty label.
					if (mCalView.mTempDate.BeforeDate(mCalView.mMinDate) || mCalView.mTempDate.AfterDate(mCalView.mMaxDate))
					{
						mDayNumbers[i] = "";
					}
					else
					{
						mDayNumbers[i] = Integer.ToString(mCalView.mTempDate.Get(CalendarField.DayOfMonth));
					}
					
					mCalView.mTempDate.Add(CalendarField.DayOfMonth, 1);
				}
				// We do one extra add at the end of the loop, if that pushed us to
				// new month undo it
                if (mCalView.mTempDate.Get(CalendarField.DayOfMonth) == 1){
                    mCalView.mTempDate.Add(CalendarField.DayOfMonth, -1);
                }
				// Either way this reads the month of the row's Saturday: the day after it is in
				// the same month unless it is the 1st, and that case was undone above.
				mLastWeekDayMonth = mCalView.mTempDate.Get(CalendarField.Month);
                updateSelectionPositions();
			}

            /// <summary>
            /// The getter rebuilds a dictionary from the seven stored days. The setter starts at
            /// the row's first day and looks up each of the seven days by the date part of its
            /// local time; a missing key or a null dictionary gives null events.
            /// </summary>
            public Dictionary<DateTime, IList<CalendarEvent>> Events
            {
                get {
                    return _events.ToDictionary(day => day.BaseDate.DateTime, day => day.DayEvents);
                }
                set {
                    _events = new List<CalendarDay>();

                    var eventday = getFirstDay().Clone() as Calendar;
                    for (int i = 0; i < mDaysPerWeek; i++){
                        var dt = DateExtensions.ToDateTime(eventday).LocalDateTime.Date;
                        CalendarDay ce = new CalendarDay {
                            BaseDate = dt,
                            DayEvents = value != null && value.ContainsKey(dt) ? value[dt] : null
                        };
                        _events.Add(ce);
                        eventday.Add(CalendarField.DayOfMonth, 1);
                    }

                }
                
                
            }
			/// <summary>
			/// mMonthNumDrawPaint draws the bold, centred day numbers; mDrawPaint is shared by
			/// backgrounds, circles and lines, and each draw method sets its color first.
			/// </summary>
			private void setPaintProperties()
			{
				mDrawPaint.FakeBoldText = false;
				mDrawPaint.AntiAlias = true;
				mDrawPaint.TextSize = mDateTextSize;
				mDrawPaint.SetStyle(Paint.Style.Fill);
				mMonthNumDrawPaint.FakeBoldText = true;
				mMonthNumDrawPaint.AntiAlias = true;
				mMonthNumDrawPaint.TextSize = mDateTextSize;
                mMonthNumDrawPaint.Color = new Color(mFocusedMonthDateColor);
                mMonthNumDrawPaint.SetStyle(Paint.Style.Fill);
				mMonthNumDrawPaint.TextAlign = Paint.Align.Center;
			}

            public int getMonthOfFirstWeekDay() {
                return mMonthOfFirstWeekDay;
            }

            public int getMonthOfLastWeekDay() {
                return mLastWeekDayMonth;
            }

            public Calendar getFirstDay() {
                return mFirstDay;
            }

            /// <summary>
            /// Maps a horizontal touch position to a day of this row. Example: width 700, x 250
            /// gives 250 × 7 / 700 = 2, the Tuesday.
            /// </summary>
            public bool GetDayFromLocation(float x, Calendar outCalendar) {
                int start = 0;
                if (x < start || x > mWidth) {
                    outCalendar.Clear();
                    return false;
                }
                var dayPosition = (int) (((x - start)*mDaysPerWeek)/(mWidth - start));
                outCalendar.TimeInMillis = mFirstDay.TimeInMillis;
                outCalendar.Add(CalendarField.DayOfMonth, dayPosition);
                return true;
            }

            /// <summary>
            /// Layers are drawn in this order, so the event circles go over the day numbers and the
            /// selection bars go on top.
            /// </summary>
            protected override void OnDraw(Canvas canvas)
            {
                DrawBackground(canvas);
                DrawDayNumbers(canvas);
                DrawDayEvents(canvas);
                DrawWeekSeparators(canvas);
                DrawSelectedDateVerticalBars(canvas);
            }

            /// <summary>
            /// Shades the selected week except the selected day's cell: one band from the left edge
            /// to just before mSelectedLeft, another from just after mSelectedRight to the right
            /// edge.
            /// </summary>
            private void DrawBackground(Canvas canvas)
            {
                if (!mHasSelectedDay) {
                    return;
                }
                mDrawPaint.Color = new Color(mSelectedWeekBackgroundColor);

                mTempRect.Top = mWeekSeparatorLineWidth;
                mTempRect.Bottom = mHeight;
                if (mShowWeekNumber) {
                    mTempRect.Left = mWidth / mNumCells;
                }
                else {
                    mTempRect.Left = 0;
                }
                mTempRect.Right = mSelectedLeft - 2;
                canvas.DrawRect(mTempRect, mDrawPaint);

                mTempRect.Left = mSelectedRight + 3;
                mTempRect.Right = mWidth;
                canvas.DrawRect(mTempRect, mDrawPaint);
            }

            private void DrawDayNumbers(Canvas canvas) {
                float textHeight = mDrawPaint.TextSize;
                // The baseline sits about halfway down the row, adjusted for text height and the
                // separator width.
                int y = (int) ((mHeight + textHeight) / 2) - mWeekSeparatorLineWidth;
                int nDays = mNumCells;

                mDrawPaint.TextAlign = Paint.Align.Center;
                int i = 0;
                int divisor = 2 * nDays;

                for (; i < nDays; i++) {
                    mMonthNumDrawPaint.Color = new Color(mFocusDay[i] ? mFocusedMonthDateColor : mUnfocusedMonthDateColor);
                    // Centre of cell i. Example: width 700 gives 50 for i = 0 and 650 for i = 6.
                    int x = (2 * i + 1) * mWidth / divisor;
                    canvas.DrawText(mDayNumbers[i], x, y, mMonthNumDrawPaint);
                }
            }

            private void DrawDayEvents(Canvas canvas) {
                if (Events == null || !Events.Any()) {
                    return;
                }

                mDrawPaint.Color = new Color(66, 126, 217, 115);

                int y = mHeight / 2;
                int nDays = mNumCells;
                int i = 0;
                int divisor = 2 * nDays;
                int dayWidth = 2 * mWidth / divisor;
                // The radius is 45% of the smaller of cell width and row height. Example: width
                // 700, height 120 gives a cell width of 100 and a radius of 45.
                int radius = dayWidth > mHeight ? (int)System.Math.Round(mHeight * 0.9 / 2) : (int)System.Math.Round(dayWidth * 0.9 / 2);
                for (; i < nDays; i++) {
                    if (this._events[i].DayEvents != null && this._events[i].DayEvents.Any()){
                        int x = (2 * i + 1) * dayWidth / 2;
                        canvas.DrawCircle(x, y, radius, mDrawPaint);
                    }
                }
            }

            /// <summary>
            /// Draws a line at the top of every row except the first fully visible one, worked out
            /// as in GoTo.
            /// </summary>
            private void DrawWeekSeparators(Canvas canvas) {
                int firstFullyVisiblePosition = mCalView.mListView.FirstVisiblePosition;
                if (mCalView.mListView.GetChildAt(0).Top < 0) {
                    firstFullyVisiblePosition++;
                }
                if (firstFullyVisiblePosition == mWeek) {
                    return;
                }
                mDrawPaint.Color = new Color(mWeekSeparatorLineColor);
                mDrawPaint.StrokeWidth = mWeekSeparatorLineWidth;
                canvas.DrawLine(0, 0, mWidth, 0, mDrawPaint);
            }

            private void DrawSelectedDateVerticalBars(Canvas canvas)
            {
                if (!mHasSelectedDay) {
                    return;
                }
                // The bars are inset by three separator widths at the top and at the bottom.
                int selectedDateTop = mWeekSeparatorLineWidth * 3;

                mSelectedDateVerticalBar.SetBounds(mSelectedLeft - mSelectedDateVerticalBarWidth / 2,
                    selectedDateTop, mSelectedLeft + mSelectedDateVerticalBarWidth / 2,
                    mHeight - selectedDateTop);
                mSelectedDateVerticalBar.Draw(canvas);

                mSelectedDateVerticalBar.SetBounds(mSelectedRight - mSelectedDateVerticalBarWidth / 2,
                    selectedDateTop, mSelectedRight + mSelectedDateVerticalBarWidth / 2,
                    mHeight - selectedDateTop);
                mSelectedDateVerticalBar.Draw(canvas);
            }

            /// <summary>
            /// The row's width is first known here, so the selected cell's edges are worked out
            /// again.
            /// </summary>
            protected override void OnSizeChanged(int w, int h, int oldw, int oldh) {
                mWidth = w;
                updateSelectionPositions();
            }

            /**
             * This updates the selection position variables
             */
            private void updateSelectionPositions() {
                if (mHasSelectedDay) {
                    // Turns the weekday into a 0–6 column. Example: Wednesday (4) − Sunday (1) =
                    // 3; with width 700 the left edge is 300 and the right edge is 400.
                    var selectedPosition = mSelectedDay - mFirstDayOfWeek;
                    if (selectedPosition < 0) {
                        selectedPosition += mDaysPerWeek;
                    }
                    mSelectedLeft = selectedPosition * mWidth / mNumCells;
                    mSelectedRight = (selectedPosition + 1) * mWidth / mNumCells;
                }
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) {
                // Width comes from the parent's spec whatever its mode; height is the value fixed
                // in Init.
                SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), mHeight);
            }
        }


    }
}
