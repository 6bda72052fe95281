// Stand-in for Android.Views: views that keep their properties and raise their events, view groups with their
// children, menus, windows, the display and touch events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }
	[Flags] public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
	[Flags] public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, FillHorizontal = 7, Center = 17, Top = 48, Bottom = 80, Start = 8388611, End = 8388613 }

	public interface IViewParent : IJavaObject { IViewParent Parent { get; } }

	public class InflateException : Java.Lang.RuntimeException { public InflateException(string message) : base(message) { } }

	public class View : Java.Lang.Object
	{
		public const int NoId = -1;
		public interface IOnClickListener : IJavaObject { void OnClick(View v); }
		public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
		public static class MeasureSpec { public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF; }

		IOnClickListener _clickListener;
		IOnTouchListener _touchListener;
		readonly Dictionary<int, Java.Lang.Object> _keyedTags = new Dictionary<int, Java.Lang.Object>();
		ViewTreeObserver _observer;

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Context = Application.Context; }
		public View(Context context) : this(context, null, 0, 0) { }
		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0, 0) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		/// <summary>
		/// Reads only id, tag, contentDescription, visibility, enabled, clickable, the paddings and
		/// a background given as a # color or a resource; Android's View reads many more
		/// attributes, which are all ignored here.
		/// </summary>
		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
		{
			Context = context;
			if (attrs == null) return;
			var id = XmlAttributeSet.ResourceId(attrs, "id");
			if (id != 0) Id = id;
			if (XmlAttributeSet.Text(attrs, "tag") is string tag) Tag = tag;
			if (XmlAttributeSet.Text(attrs, "contentDescription") is string cd) ContentDescription = cd;
			var vis = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "visibility");
			Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			Enabled = attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "enabled", true);
			Clickable = attrs.GetAttributeBooleanValue(XmlAttributeSet.AndroidNamespace, "clickable", false);
			var p = XmlAttributeSet.Dimension(attrs, "padding", 0);
			SetPadding(XmlAttributeSet.Dimension(attrs, "paddingLeft", p), XmlAttributeSet.Dimension(attrs, "paddingTop", p),
				XmlAttributeSet.Dimension(attrs, "paddingRight", p), XmlAttributeSet.Dimension(attrs, "paddingBottom", p));
			var bg = XmlAttributeSet.Text(attrs, "background");
			if (bg != null && bg.StartsWith("#")) SetBackgroundColor(Color.ParseColor(bg));
			else if (XmlAttributeSet.ResourceId(attrs, "background") is int bgId && bgId != 0) SetBackgroundResource(bgId);
		}

		public Context Context { get; }
		public Resources Resources => Context.Resources;
		public virtual int Id { get; set; } = NoId;
		public Java.Lang.Object Tag { get; set; }
		public void SetTag(int key, Java.Lang.Object tag) => _keyedTags[key] = tag;
		public Java.Lang.Object GetTag(int key) => _keyedTags.TryGetValue(key, out var t) ? t : null;
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		public string ContentDescription { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get; internal set; }
		public View RootView { get { var v = this; while (v.Parent is View p) v = p; return v; } }
		/// <summary>
		/// A visible view with no parent counts as shown here, while Android's isShown stays false
		/// until the parent chain reaches an attached window.
		/// </summary>
		public bool IsShown { get { for (var v = this; v != null; v = v.Parent as View) if (v.Visibility != ViewStates.Visible) return false; return true; } }

		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float GetX() => Left + TranslationX;
		public float GetY() => Top + TranslationY;
		public void SetX(float x) => TranslationX = x - Left;
		public void SetY(float y) => TranslationY = y - Top;

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

		public Drawable Background { get; set; }
		public int BackgroundResource { get; private set; }
		public virtual void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); BackgroundResource = 0; }
		public virtual void SetBackgroundResource(int resid) { BackgroundResource = resid; Background = resid == 0 ? null : Resources.GetDrawable(resid); }
		public void SetBackgroundDrawable(Drawable d) { Background = d; BackgroundResource = 0; }
		/// <summary>Nothing is rendered here, so there is never a drawing cache.</summary>
		public Bitmap DrawingCache => null;

		public ViewTreeObserver ViewTreeObserver => RootView == this ? _observer ?? (_observer = new ViewTreeObserver()) : RootView.ViewTreeObserver;

		public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
		/// <summary>
		/// Takes each spec's size whatever its mode; Android's default uses the suggested minimum
		/// size for an unspecified spec.
		/// </summary>
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
		/// <summary>Places the view; a size change calls OnSizeChanged, as in Android.</summary>
		public void Layout(int l, int t, int r, int b)
		{
			int ow = Width, oh = Height;
			Left = l; Top = t; Right = r; Bottom = b;
			if (ow != Width || oh != Height) OnSizeChanged(Width, Height, ow, oh);
			// changed is always true here, even when the bounds did not move; Android passes
			// whether they did.
			OnLayout(true, l, t, r, b);
		}
		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void OnFinishInflate() { }
		internal void FinishInflate() => OnFinishInflate();
		public virtual void Draw(Canvas canvas) { Background?.Draw(canvas); OnDraw(canvas); }
		/// <summary>
		/// Does nothing here; Android schedules a redraw of the view.
		/// </summary>
		public void Invalidate() { }

		public event EventHandler Click;
		public void SetOnClickListener(IOnClickListener l) => _clickListener = l;
		public bool HasOnClickListeners => _clickListener != null || Click != null;
		/// <summary>Runs the click listener and the Click handlers; true when there was any.</summary>
		public virtual bool PerformClick()
		{
			var had = HasOnClickListeners;
			_clickListener?.OnClick(this);
			Click?.Invoke(this, EventArgs.Empty);
			return had;
		}

		public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && _touchListener != null && _touchListener.OnTouch(this, e)) return true;
			return OnTouchEvent(e);
		}
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			// A disabled view returns false here, while Android's disabled clickable view still
			// consumes the event; and any Up clicks, without Android's check that the press began
			// on the view.
			if (!Enabled || !(Clickable || HasOnClickListeners)) return false;
			if (e.Action == MotionEventActions.Up) PerformClick();
			return true;
		}

		public virtual View FindViewById(int id) => id != NoId && Id == id ? this : null;
		public T FindViewById<T>(int id) where T : View
		{
			var v = FindViewById(id);
			return v == null ? null : v as T ?? throw new InvalidCastException("View " + ResourceTable.NameOf(id) + " is a " + v.GetType().FullName + ", not a " + typeof(T).FullName);
		}

		public bool Post(Action action) { AndroidHost.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { AndroidHost.PostDelayed(action, delayMillis); return true; }
	}

	public class ViewGroup : View, IViewParent
	{
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(Context c, IAttributeSet attrs) : this(Size(attrs, "layout_width"), Size(attrs, "layout_height")) { }
			public int Width { get; set; }
			public int Height { get; set; }
			static int Size(IAttributeSet attrs, string name)
			{
				var v = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNamespace, name);
				// A missing layout_width or layout_height becomes WrapContent here; Android throws
				// when either is absent.
				return v == null || v == "wrap_content" ? WrapContent : v == "match_parent" || v == "fill_parent" ? MatchParent : XmlAttributeSet.Dimension(attrs, name, WrapContent);
			}
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
				public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				var m = XmlAttributeSet.Dimension(attrs, "layout_margin", 0);
				SetMargins(XmlAttributeSet.Dimension(attrs, "layout_marginLeft", m), XmlAttributeSet.Dimension(attrs, "layout_marginTop", m),
					XmlAttributeSet.Dimension(attrs, "layout_marginRight", m), XmlAttributeSet.Dimension(attrs, "layout_marginBottom", m));
			}
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}

		public class ChildViewAddedEventArgs : EventArgs { public ChildViewAddedEventArgs(View parent, View child) { Parent = parent; Child = child; } public View Parent { get; } public View Child { get; } }

		readonly List<View> _children = new List<View>();
		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

		IViewParent IViewParent.Parent => Parent;
		public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
		public int ChildCount => _children.Count;
		public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
		public int IndexOfChild(View child) => _children.IndexOf(child);

		/// <summary>
		/// Gives MarginLayoutParams; Android's ViewGroup gives plain LayoutParams, and margins are
		/// read only by layouts that ask for them.
		/// </summary>
		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);
		protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

		public void AddView(View child) => AddView(child, -1, child.LayoutParameters);
		public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);
		public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = @params ?? GenerateDefaultLayoutParams();
			child.Parent = this;
			_children.Insert(index < 0 || index > _children.Count ? _children.Count : index, child);
			// Lays the children out at once when the group already has a size; Android only
			// requests a layout pass for later.
			if (Width > 0 || Height > 0) OnLayout(false, Left, Top, Right, Bottom);
			ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
		}
		public virtual void RemoveView(View view)
		{
			if (!_children.Remove(view)) return;
			view.Parent = null;
		}
		public virtual void RemoveAllViews() { foreach (var c in _children.ToList()) RemoveView(c); }

		/// <summary>Whether a child would be on the screen (a closed drawer's or another pager page's is not); used to print the screen.</summary>
		public virtual bool IsChildOnScreen(View child) => true;

		public override View FindViewById(int id) => base.FindViewById(id) ?? _children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

		/// <summary>Gives each child the group's size, so that the content view's size reaches what is inside it.</summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			// Each child goes at the group's top-left, with margins, gravity and siblings ignored;
			// in Android ViewGroup.onLayout is abstract and each layout places its own children.
			foreach (var c in _children)
				c.Layout(0, 0, c.LayoutParameters?.Width >= 0 ? c.LayoutParameters.Width : r - l, c.LayoutParameters?.Height >= 0 ? c.LayoutParameters.Height : b - t);
		}
	}

	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		public interface IOnPreDrawListener : IJavaObject { bool OnPreDraw(); }
		readonly List<IOnPreDrawListener> _preDraw = new List<IOnPreDrawListener>();
		public bool IsAlive => true;
		public void AddOnPreDrawListener(IOnPreDrawListener listener) => _preDraw.Add(listener);
		public void RemoveOnPreDrawListener(IOnPreDrawListener listener) => _preDraw.Remove(listener);
		/// <summary>Called by the host before it prints the screen; false when a listener cancels the draw.</summary>
		public bool DispatchOnPreDraw() => _preDraw.ToList().Aggregate(true, (ok, l) => l.OnPreDraw() && ok);
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		MotionEvent() { }
		/// <summary>
		/// metaState is dropped; Android keeps it on the event.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
			new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, X = x, Y = y };
		public MotionEventActions Action { get; private set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public float X { get; private set; }
		public float Y { get; private set; }
		public float GetX() => X;
		public float GetY() => Y;
	}

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		IMenuItem SetIcon(Drawable icon);
		IMenuItem SetIcon(int iconRes);
		Intent Intent { get; }
		IMenuItem SetIntent(Intent intent);
		void SetShowAsAction(ShowAsAction actionEnum);
		bool IsVisible { get; }
		IMenuItem SetVisible(bool visible);
	}

	public interface IMenu : IJavaObject
	{
		IMenuItem Add(string title);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem FindItem(int id);
		int Size();
		void Clear();
	}

	/// <summary>The options menu the host builds for an activity and its fragments.</summary>
	public class MenuBuilder : Java.Lang.Object, IMenu
	{
		public List<Item> Items { get; } = new List<Item>();
		public IMenuItem Add(string title) => Add(0, 0, 0, title);
		/// <summary>
		/// groupId and order are ignored and items stay in insertion order; Android sorts them by
		/// order.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new Item(itemId, title);
			Items.Add(item);
			return item;
		}
		public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
		public int Size() => Items.Count;
		public void Clear() => Items.Clear();

		public class Item : Java.Lang.Object, IMenuItem
		{
			internal Item(int itemId, string title) { ItemId = itemId; Title = title; }
			public int ItemId { get; }
			public string Title { get; }
			public Java.Lang.ICharSequence TitleFormatted => Title == null ? null : new Java.Lang.String(Title);
			public Drawable Icon { get; private set; }
			public int IconResource { get; private set; }
			public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
			/// <summary>
			/// Keeps only the id and leaves Icon unchanged; Android's menu item loads the drawable
			/// from it.
			/// </summary>
			public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; return this; }
			public Intent Intent { get; private set; }
			public IMenuItem SetIntent(Intent intent) { Intent = intent; return this; }
			public ShowAsAction ShowAsAction { get; private set; }
			public void SetShowAsAction(ShowAsAction actionEnum) => ShowAsAction = actionEnum;
			public bool IsVisible { get; private set; } = true;
			public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		}
	}

	public class MenuInflater : Java.Lang.Object { public MenuInflater(Context context) { } }

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
		public GravityFlags Gravity { get; set; }
	}

	/// <summary>A window: its decor view holds the content view (android.R.id.content), sized to the screen.</summary>
	public class Window : Java.Lang.Object
	{
		public Window(Context context)
		{
			Context = context;
			var decor = new Android.Widget.FrameLayout(context);
			var content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
			decor.AddView(content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
			decor.Layout(0, 0, AndroidHost.ScreenWidth, AndroidHost.ScreenHeight);
			DecorView = decor;
		}
		public Context Context { get; }
		public View DecorView { get; }
		public ViewGroup ContentView => (ViewGroup)DecorView.FindViewById(Android.Resource.Id.Content);
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
		public View FindViewById(int id) => DecorView.FindViewById(id);
	}

	public interface IWindowManager : IJavaObject { Display DefaultDisplay { get; } }
	sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }

	public class Display : Java.Lang.Object
	{
		public void GetRectSize(Rect outSize) => outSize.Set(0, 0, AndroidHost.ScreenWidth, AndroidHost.ScreenHeight);
	}
}
