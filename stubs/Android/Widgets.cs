// Stand-in for Android.Widget (text, buttons, images, layouts, lists with adapters, the calendar view, toasts),
// Android.Database.DataSetObserver and Android.Webkit.WebView: views that keep what they are given and raise their
// events; list views build one row per item from their adapter (up to AndroidHost.ListRowLimit rows).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Database
{
	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged() { }
		public virtual void OnInvalidated() { }
	}
}

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
	public enum ToastLength { Short = 0, Long = 1 }
	public enum LayoutRules
	{
		LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
		AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15
	}

	public class TextView : View
	{
		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
		ICharSequence _text = new Java.Lang.String("");
		float _textSizePx;

		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public TextView(Context context) : this(context, null, 0, 0) { }
		public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			_textSizePx = 14 * AndroidHost.DisplayMetrics.ScaledDensity;
			if (attrs == null) return;
			// Only textAppearance, text, hint, a # textColor and textSize are read; other TextView
			// attributes are ignored.
			if (XmlAttributeSet.Text(attrs, "textAppearance") != null) SetTextAppearance(context, XmlAttributeSet.ResourceId(attrs, "textAppearance"));
			if (XmlAttributeSet.Text(attrs, "text") is string text) Text = text;
			Hint = XmlAttributeSet.Text(attrs, "hint");
			if (XmlAttributeSet.Text(attrs, "textColor") is string color && color.StartsWith("#")) SetTextColor(Color.ParseColor(color));
			_textSizePx = XmlAttributeSet.Dimension(attrs, "textSize", (int)_textSizePx);
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public string Text { get => _text?.ToString(); set => SetText(new Java.Lang.String(value ?? ""), BufferType.Normal); }
		public ICharSequence TextFormatted { get => _text; set => SetText(value, BufferType.Normal); }
		public void SetText(int resid) => Text = Context.GetString(resid);
		/// <summary>Raises TextChanged when the text differs.</summary>
		public virtual void SetText(ICharSequence text, BufferType type)
		{
			var old = _text?.ToString() ?? "";
			_text = text ?? new Java.Lang.String("");
			var now = _text.ToString();
			// Unchanged text raises nothing here; Android notifies its text watchers on every
			// setText, even with equal text.
			if (old == now) return;
			TextChanged?.Invoke(this, new TextChangedEventArgs(now, 0, old.Length, now.Length));
		}
		public string Hint { get; set; }
		public int CurrentTextColor { get; private set; } = unchecked((int)0xFF000000);
		public void SetTextColor(Color color) => CurrentTextColor = (int)color;
		/// <summary>Takes textColor and textSize from the style.</summary>
		public void SetTextAppearance(Context context, int resId)
		{
			var items = ResourceTable.StyleItems(ResourceTable.NameOf(resId)?.Substring(6));
			if (items.TryGetValue("android:textColor", out var c) && ResourceTable.Resolve(c) is string color && color.StartsWith("#")) SetTextColor(Color.ParseColor(color));
			if (items.TryGetValue("android:textSize", out var s)) _textSizePx = ResourceTable.Dimension(s, _textSizePx);
		}
		/// <summary>Read in pixels; set in scaled pixels (sp).</summary>
		public float TextSize { get => _textSizePx; set => _textSizePx = value * AndroidHost.DisplayMetrics.ScaledDensity; }
		public Typeface Typeface { get; set; }
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
	}

	public class EditText : TextView
	{
		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	public class Button : TextView
	{
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	public class CheckedTextView : TextView
	{
		public CheckedTextView(Context context) : base(context) { }
		public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { Checked = attrs?.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "checked", false) == true; }
		public bool Checked { get; set; }
	}

	public abstract class CompoundButton : Button
	{
		public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
		bool _checked;
		protected CompoundButton(Context context) : base(context) { }
		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { _checked = attrs?.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "checked", false) == true; }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public bool Checked { get => _checked; set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); } }
		public virtual void Toggle() => Checked = !Checked;
		/// <summary>
		/// Always returns true; Android's CompoundButton returns whether a click listener handled
		/// the click.
		/// </summary>
		public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
	}
	public class CheckBox : CompoundButton { public CheckBox(Context context) : base(context) { } public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { } }
	public class Switch : CompoundButton { public Switch(Context context) : base(context) { } public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { } }

	public class ProgressBar : View
	{
		int _progress, _max = 100;
		protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public ProgressBar(Context context) : this(context, null) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs == null) return;
			_max = attrs.GetAttributeIntValue(XmlAttributeSet.AndroidNamespace, "max", 100);
			_progress = attrs.GetAttributeIntValue(XmlAttributeSet.AndroidNamespace, "progress", 0);
			Indeterminate = attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "indeterminate", false);
		}
		public bool Indeterminate { get; set; }
		public int Max { get => _max; set { _max = System.Math.Max(0, value); Progress = _progress; } }
		public int Progress { get => _progress; set { var v = System.Math.Clamp(value, 0, _max); if (v == _progress) return; _progress = v; OnProgressSet(); } }
		internal virtual void OnProgressSet() { }
	}

	public class SeekBar : ProgressBar
	{
		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}
		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		internal override void OnProgressSet() => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, false));
	}

	public class ImageView : View
	{
		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public ImageView(Context context) : this(context, null) { }
		public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			var src = XmlAttributeSet.ResourceId(attrs, "src");
			if (src != 0) SetImageResource(src);
		}
		public Drawable Drawable { get; private set; }
		public int ImageResource { get; private set; }
		public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = 0; }
		public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(bm));
		public virtual void SetImageResource(int resId) { SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId)); ImageResource = resId; }
	}
	public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { } public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { } }

	public class FrameLayout : ViewGroup
	{
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
	}

	public class ScrollView : FrameLayout { public ScrollView(Context context) : base(context) { } public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { } }

	public class LinearLayout : ViewGroup
	{
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public LinearLayout(Context context) : this(context, null) { }
		public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			// Orientation is only stored: the inherited ViewGroup.OnLayout puts every child at the
			// top-left, where Android's LinearLayout lines them up.
			if (attrs?.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "orientation") == "vertical") Orientation = Orientation.Vertical;
		}
		public Orientation Orientation { get; set; }
	}

	public class RelativeLayout : ViewGroup
	{
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
			/// <summary>
			/// Rules are only stored; no child is placed by them, unlike in Android's
			/// RelativeLayout.
			/// </summary>
			public Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int>();
			public void AddRule(LayoutRules verb) => Rules[verb] = -1;
			public void AddRule(LayoutRules verb, int anchor) => Rules[verb] = anchor;
		}
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
		int GetItemViewType(int position);
		bool HasStableIds { get; }
		bool IsEmpty { get; }
		void RegisterDataSetObserver(DataSetObserver observer);
		void UnregisterDataSetObserver(DataSetObserver observer);
	}
	public interface IListAdapter : IAdapter { bool AreAllItemsEnabled(); bool IsEnabled(int position); }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		readonly List<DataSetObserver> _observers = new List<DataSetObserver>();
		protected BaseAdapter() { }
		protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType(int position) => 0;
		public virtual bool HasStableIds => false;
		public virtual bool IsEmpty => Count == 0;
		public virtual bool AreAllItemsEnabled() => true;
		public virtual bool IsEnabled(int position) => true;
		public virtual void RegisterDataSetObserver(DataSetObserver observer) { lock (_observers) _observers.Add(observer); }
		public virtual void UnregisterDataSetObserver(DataSetObserver observer) { lock (_observers) _observers.Remove(observer); }
		DataSetObserver[] Observers { get { lock (_observers) return _observers.ToArray(); } }
		public virtual void NotifyDataSetChanged() { foreach (var o in Observers) o.OnChanged(); }
		public virtual void NotifyDataSetInvalidated() { foreach (var o in Observers) o.OnInvalidated(); }
	}

	/// <summary>What ListView puts around its adapter when it has header or footer views.</summary>
	public class HeaderViewListAdapter : BaseAdapter
	{
		public HeaderViewListAdapter(IListAdapter adapter) { WrappedAdapter = adapter; }
		public IListAdapter WrappedAdapter { get; }
		/// <summary>
		/// Only the wrapped items are counted; Android's HeaderViewListAdapter also counts header
		/// and footer views, which this one never holds.
		/// </summary>
		public override int Count => WrappedAdapter.Count;
		public override Java.Lang.Object GetItem(int position) => WrappedAdapter.GetItem(position);
		public override long GetItemId(int position) => WrappedAdapter.GetItemId(position);
		public override View GetView(int position, View convertView, ViewGroup parent) => WrappedAdapter.GetView(position, convertView, parent);
	}

	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;
		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
		protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}
		public int FirstVisiblePosition { get; protected set; }
		public int LastVisiblePosition => FirstVisiblePosition + ChildCount - 1;
		/// <summary>The item position of a row, or of a view inside a row.</summary>
		public int GetPositionForView(View view)
		{
			for (var v = view; v != null; v = v.Parent as View)
				if (v.Parent == this) return FirstVisiblePosition + IndexOfChild(v);
			return InvalidPosition;
		}
	}

	public abstract class AbsListView : AdapterView
	{
		public new class LayoutParams : ViewGroup.LayoutParams { public LayoutParams(int width, int height) : base(width, height) { } }
		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}
		public class ScrollStateChangedEventArgs : EventArgs { public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; } public AbsListView View { get; } public ScrollState ScrollState { get; } }
		sealed class Observer : DataSetObserver
		{
			readonly AbsListView _list;
			public Observer(AbsListView list) { _list = list; }
			public override void OnChanged() => _list.PostPopulate();
			public override void OnInvalidated() => _list.PostPopulate();
		}

		IListAdapter _adapter;
		readonly Observer _observer;
		protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { _observer = new Observer(this); }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { _observer = new Observer(this); }
		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

		public virtual IListAdapter Adapter
		{
			get => _adapter;
			set
			{
				_adapter?.UnregisterDataSetObserver(_observer);
				_adapter = value;
				_adapter?.RegisterDataSetObserver(_observer);
				FirstVisiblePosition = 0;
				PostPopulate();
			}
		}

		bool _populatePosted;
		/// <summary>The rows are built at layout time, as in Android: after the main thread's current work.</summary>
		void PostPopulate() { if (_populatePosted) return; _populatePosted = true; Post(() => { _populatePosted = false; Populate(); }); }

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

		/// <summary>Rebuilds the rows from FirstVisiblePosition on, a new view per item, then reports a scroll.</summary>
		protected void Populate()
		{
			RemoveAllViews();
			var count = _adapter?.Count ?? 0;
			FirstVisiblePosition = System.Math.Max(0, System.Math.Min(FirstVisiblePosition, count - 1));
			// Up to AndroidHost.ListRowLimit rows are built whatever the list's height, while
			// Android builds only the rows that fit. For example, with 50 items, a limit of 20 and
			// FirstVisiblePosition 40, rows 40 to 49 are built.
			for (int i = FirstVisiblePosition; i < count && i < FirstVisiblePosition + AndroidHost.ListRowLimit; i++)
			{
				// convertView is always null, so every row is a new view; Android passes back
				// recycled rows of the same view type.
				var row = _adapter.GetView(i, null, this);
				if (row != null) AddView(row);
			}
			Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, ChildCount, count));
		}

		public void SetSelection(int position) => SetSelectionFromTop(position, 0);
		/// <summary>
		/// y is ignored and the rows are rebuilt at once; Android applies the offset and rebuilds
		/// at its next layout.
		/// </summary>
		public void SetSelectionFromTop(int position, int y) { FirstVisiblePosition = position; Populate(); }
		public void SmoothScrollToPositionFromTop(int position, int offset, int duration)
		{
			// Jumps at once, ignoring offset and duration, and raises Fling then Idle with nothing
			// between; Android scrolls over the duration with Scroll events along the way.
			ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Fling));
			SetSelectionFromTop(position, offset);
			ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
		}
		/// <summary>Pixel scrolls move no rows here.</summary>
		public void SmoothScrollBy(int distance, int duration) { }
	}

	public class ListView : AbsListView
	{
		protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public ListView(Context context) : this(context, null) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	}

	public class GridView : AbsListView
	{
		protected GridView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public GridView(Context context) : this(context, null) { }
		/// <summary>
		/// NumColumns is only stored; items are not arranged in columns as in Android's grid.
		/// </summary>
		public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { NumColumns = attrs?.GetAttributeIntValue(XmlAttributeSet.AndroidNamespace, "numColumns", 1) ?? 1; }
		public GridView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public int NumColumns { get; set; } = 1;
	}

	/// <summary>Built like Android's: a month name, a row of eight day labels (week number first) and the list of
	/// weeks (android.R.id.list) between MinDate and MaxDate.</summary>
	public class CalendarView : FrameLayout
	{
		public class DateChangeEventArgs : EventArgs
		{
			public DateChangeEventArgs(CalendarView view, int year, int month, int dayOfMonth) { View = view; Year = year; Month = month; DayOfMonth = dayOfMonth; }
			public CalendarView View { get; }
			public int Year { get; }
			public int Month { get; }
			public int DayOfMonth { get; }
		}

		sealed class WeeksAdapter : BaseAdapter
		{
			readonly CalendarView _view;
			public WeeksAdapter(CalendarView view) { _view = view; }
			public override int Count => (int)((_view._max - _view._min) / (7 * 86400000L)) + 1;
			public override Java.Lang.Object GetItem(int position) => null;
			public override long GetItemId(int position) => position;
			/// <summary>
			/// Each week is an empty View carrying no dates; Android's week rows show the week's
			/// days.
			/// </summary>
			public override View GetView(int position, View convertView, ViewGroup parent) => convertView ?? new View(_view.Context);
		}

		long _date, _min, _max;
		protected CalendarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Build(Application.Context); }
		public CalendarView(Context context) : this(context, null) { }
		public CalendarView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public CalendarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Build(context); }

		void Build(Context context)
		{
			_min = new DateTimeOffset(new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds();
			_max = new DateTimeOffset(new DateTime(2100, 12, 31, 0, 0, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds();
			_date = JavaSystem.CurrentTimeMillis();
			var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
			root.AddView(new TextView(context));
			var header = new LinearLayout(context);
			for (int i = 0; i < 8; i++) header.AddView(new TextView(context));
			root.AddView(header);
			var list = new ListView(context) { Id = Android.Resource.Id.List };
			root.AddView(list);
			AddView(root, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
			list.Adapter = new WeeksAdapter(this);
		}

		public event EventHandler<DateChangeEventArgs> DateChange;
		public long Date { get => _date; set => SetDate(value, false, false); }
		public virtual void SetDate(long date, bool animate, bool center) => _date = System.Math.Clamp(date, _min, _max);
		/// <summary>
		/// Changing a bound only stores it: Date is not clamped and the weeks list keeps its rows
		/// until it is populated again, while Android's CalendarView refreshes the weeks it shows.
		/// </summary>
		public virtual long MinDate { get => _min; set => _min = value; }
		public virtual long MaxDate { get => _max; set => _max = value; }
	}

	/// <summary>Shown toasts go to AndroidHost.Toasts.</summary>
	public class Toast : Java.Lang.Object
	{
		Toast(Context context) { Context = context; }
		public Context Context { get; }
		public string Text { get; private set; }
		public ToastLength Duration { get; set; }
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
		public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);
		public void SetText(string text) => Text = text;
		public void Show() { lock (AndroidHost.Toasts) AndroidHost.Toasts.Add(this); }
	}
}

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual void OnProgressChanged(WebView view, int newProgress) { }
	}

	/// <summary>Keeps what it was asked to load (Url, Data, History); the page callbacks run on the main thread
	/// after each load.</summary>
	public class WebView : Android.Widget.FrameLayout
	{
		WebViewClient _client = new WebViewClient();
		WebChromeClient _chrome = new WebChromeClient();
		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		public string Data { get; private set; }
		public List<string> History { get; } = new List<string>();
		public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();
		public void SetWebChromeClient(WebChromeClient client) => _chrome = client ?? new WebChromeClient();
		public void LoadUrl(string url) => Load(url, null);
		public void LoadData(string data, string mimeType, string encoding) => Load("data:" + mimeType, data);
		/// <summary>
		/// History gets baseUrl here; Android records historyUrl, or about:blank when that is null.
		/// </summary>
		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load(baseUrl ?? "about:blank", data);
		void Load(string url, string data)
		{
			Url = url; Data = data;
			History.Add(url);
			// Each load reports started, 100% progress and finished in one posted step, with no
			// network or page content; Android reports progress as the page actually loads.
			AndroidHost.Post(() => { _client.OnPageStarted(this, url, null); _chrome.OnProgressChanged(this, 100); _client.OnPageFinished(this, url); });
		}
		public bool CanGoBack() => History.Count > 1;
		/// <summary>
		/// Drops the current entry and loads the previous URL again through LoadUrl, so the
		/// callbacks run again and Data becomes null even if that entry came from loaded data;
		/// Android's goBack restores the earlier page itself.
		/// </summary>
		public void GoBack() { if (!CanGoBack()) return; History.RemoveAt(History.Count - 1); var url = History[History.Count - 1]; History.RemoveAt(History.Count - 1); LoadUrl(url); }
	}
}
