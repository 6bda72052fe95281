// Stand-in for the Android Support Library v4 (Xamarin.Android.Support.v4): DrawerLayout, ActionBarDrawerToggle,
// ViewPager with PagerAdapter, GravityCompat, and the Content namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using AView = Android.Views.View;

namespace Android.Support.V4.Content
{
	/// <summary>A content URI for a file under the app's files folder ("files") or the external storage ("external"),
	/// the roots that the app's res/xml/file_paths.xml names.</summary>
	public class FileProvider
	{
		public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
		{
			string path = file.AbsolutePath, files = context.FilesDir.AbsolutePath, external = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			var (name, root) = path.StartsWith(files + "/") ? ("files", files) : path.StartsWith(external + "/") ? ("external", external)
				: throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + path);
			// The root name and the path go into the URI unencoded. Android's FileProvider
			// percent-encodes them, so a name with spaces or other reserved characters gives a
			// different URI.
			return Android.Net.Uri.Parse("content://" + authority + "/" + name + path.Substring(root.Length));
		}
	}
}

namespace Android.Support.V4.View
{
	public static class GravityCompat
	{
		public const int Start = 8388611, End = 8388613;
	}

	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1, PositionNone = -2;
		readonly List<DataSetObserver> _observers = new List<DataSetObserver>();
		protected PagerAdapter() { }
		protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract int Count { get; }
		public abstract bool IsViewFromObject(AView view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
		public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
		public void RegisterDataSetObserver(DataSetObserver observer) => _observers.Add(observer);
		public void UnregisterDataSetObserver(DataSetObserver observer) => _observers.Remove(observer);
		public virtual void NotifyDataSetChanged() { foreach (var o in _observers.ToList()) o.OnChanged(); }
	}

	/// <summary>Instantiates every page of its adapter, in order; only the current page counts as on screen.</summary>
	public class ViewPager : ViewGroup
	{
		public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int position) { Position = position; } public int Position { get; } }
		sealed class Observer : DataSetObserver { readonly ViewPager _p; public Observer(ViewPager p) { _p = p; } public override void OnChanged() => _p.PostPopulate(); }

		readonly List<Java.Lang.Object> _items = new List<Java.Lang.Object>();
		readonly Observer _observer;
		PagerAdapter _adapter;
		int _current;

		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { _observer = new Observer(this); }
		public ViewPager(Context context) : this(context, null) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { _observer = new Observer(this); }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		/// <summary>
		/// Stored but never read: every page is built here. Android's ViewPager keeps only this
		/// many pages on each side of the current one.
		/// </summary>
		public int OffscreenPageLimit { get; set; } = 1;
		public PagerAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter != null) { _adapter.UnregisterDataSetObserver(_observer); Clear(); }
				_adapter = value;
				_current = 0;
				_adapter?.RegisterDataSetObserver(_observer);
				PostPopulate();
			}
		}

		bool _populatePosted;
		/// <summary>The pages are built at layout time, as in Android: after the main thread's current work.</summary>
		void PostPopulate() { if (_populatePosted) return; _populatePosted = true; Post(() => { _populatePosted = false; Populate(); }); }

		public int CurrentItem { get => _current; set => SetCurrentItem(value, true); }
		/// <summary>Ignored while there is no page, as in Android.</summary>
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (_adapter == null || _adapter.Count <= 0) return;
			item = Math.Clamp(item, 0, _adapter.Count - 1);
			if (item == _current) return;
			// smoothScroll is ignored and the page switches at once. Android animates the change
			// when smoothScroll is true.
			_current = item;
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		void Clear() { for (int i = 0; i < _items.Count; i++) _adapter.DestroyItem(this, i, _items[i]); _items.Clear(); }

		void Populate()
		{
			if (_adapter == null) return;
			Clear();
			for (int i = 0; i < _adapter.Count; i++) _items.Add(_adapter.InstantiateItem(this, i));
			_current = _items.Count == 0 ? 0 : Math.Min(_current, _items.Count - 1);
		}

		public override bool IsChildOnScreen(AView child) => _current < _items.Count && _adapter.IsViewFromObject(child, _items[_current]);
	}
}

namespace Android.Support.V4.Widget
{
	/// <summary>Drawers are the children with a layout_gravity of start/left or end/right; they open and close at once,
	/// telling the listener one slide step first.</summary>
	public class DrawerLayout : ViewGroup
	{
		public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2;
		public interface IDrawerListener : IJavaObject
		{
			void OnDrawerClosed(AView drawerView);
			void OnDrawerOpened(AView drawerView);
			void OnDrawerSlide(AView drawerView, float slideOffset);
			void OnDrawerStateChanged(int newState);
		}
		public class DrawerClosedEventArgs : EventArgs { public DrawerClosedEventArgs(AView drawerView) { DrawerView = drawerView; } public AView DrawerView { get; } }
		public class DrawerOpenedEventArgs : EventArgs { public DrawerOpenedEventArgs(AView drawerView) { DrawerView = drawerView; } public AView DrawerView { get; } }
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				var g = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "layout_gravity") ?? "";
				Gravity = g.Contains("start") || g.Contains("left") ? GravityCompat.Start : g.Contains("end") || g.Contains("right") ? GravityCompat.End : 0;
			}
			public int Gravity { get; set; }
		}

		readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
		readonly HashSet<AView> _open = new HashSet<AView>();
		readonly int[] _lock = new int[2];
		protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public DrawerLayout(Context context) : base(context) { }
		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public DrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		public void SetDrawerListener(IDrawerListener listener) { _listeners.Clear(); if (listener != null) _listeners.Add(listener); }

		/// <summary>
		/// Only the low three bits are read (3 = left, 5 = right), so Start (8388611 &amp; 7 = 3)
		/// always counts as left and End as right. Android resolves start and end against the
		/// layout direction, so in right-to-left layouts start is the right edge.
		/// </summary>
		static int Side(int gravity) => (gravity & 7) == 3 ? 0 : (gravity & 7) == 5 ? 1 : -1;
		int SideOf(AView child) => child.LayoutParameters is LayoutParams lp ? Side(lp.Gravity) : -1;
		AView FindDrawer(int gravity) => Enumerable.Range(0, ChildCount).Select(GetChildAt).FirstOrDefault(c => SideOf(c) >= 0 && SideOf(c) == Side(gravity));
		AView Drawer(int gravity) => FindDrawer(gravity) ?? throw new Java.Lang.IllegalArgumentException("No drawer view found with gravity " + gravity);

		public bool IsDrawerOpen(int drawerGravity) => FindDrawer(drawerGravity) is AView d && _open.Contains(d);
		public bool IsDrawerOpen(AView drawer) => _open.Contains(drawer);
		public bool IsDrawerVisible(int drawerGravity) => IsDrawerOpen(drawerGravity);
		public void OpenDrawer(int gravity) => OpenDrawer(Drawer(gravity));
		public void CloseDrawer(int gravity) => CloseDrawer(Drawer(gravity));
		public void CloseDrawers() { foreach (var d in _open.ToList()) CloseDrawer(d); }
		public void OpenDrawer(AView drawer)
		{
			if (_open.Contains(drawer)) return;
			// Only one slide step at 0.5 is reported, and OnDrawerStateChanged is never called.
			// Android's DrawerLayout animates the drawer, reporting offsets from 0 to 1 and the
			// dragging, settling and idle states.
			foreach (var l in _listeners.ToList()) l.OnDrawerSlide(drawer, 0.5f);
			_open.Add(drawer);
			foreach (var l in _listeners.ToList()) l.OnDrawerOpened(drawer);
		}
		public void CloseDrawer(AView drawer)
		{
			if (!_open.Contains(drawer)) return;
			foreach (var l in _listeners.ToList()) l.OnDrawerSlide(drawer, 0.5f);
			_open.Remove(drawer);
			foreach (var l in _listeners.ToList()) l.OnDrawerClosed(drawer);
		}

		public int GetDrawerLockMode(int edgeGravity) => Side(edgeGravity) < 0 ? LockModeUnlocked : _lock[Side(edgeGravity)];
		public int GetDrawerLockMode(AView drawerView) => SideOf(drawerView) < 0 ? LockModeUnlocked : _lock[SideOf(drawerView)];
		public void SetDrawerLockMode(int lockMode) { SetDrawerLockMode(lockMode, GravityCompat.Start); SetDrawerLockMode(lockMode, GravityCompat.End); }
		/// <summary>Locking closed closes the drawer, locking open opens it.</summary>
		public void SetDrawerLockMode(int lockMode, int edgeGravity)
		{
			if (Side(edgeGravity) < 0) return;
			_lock[Side(edgeGravity)] = lockMode;
			var drawer = FindDrawer(edgeGravity);
			if (drawer == null) return;
			if (lockMode == LockModeLockedClosed) CloseDrawer(drawer);
			else if (lockMode == LockModeLockedOpen) OpenDrawer(drawer);
		}

		public override bool IsChildOnScreen(AView child) => SideOf(child) < 0 || _open.Contains(child);
	}
}

namespace Android.Support.V4.App
{
	/// <summary>The home button toggles the start drawer while the drawer indicator is enabled.</summary>
	public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
	{
		readonly DrawerLayout _drawer;
		public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		{
			// The activity and the three resource ids are ignored. Android's toggle uses them for
			// the home indicator image and for its open and close descriptions.
			_drawer = drawerLayout;
		}
		public bool DrawerIndicatorEnabled { get; set; } = true;
		/// <summary>The indicator is not drawn here, so there is nothing to bring up to date.</summary>
		public void SyncState() { }
		public void OnConfigurationChanged(Configuration newConfig) => SyncState();
		public bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled) return false;
			if (_drawer.IsDrawerVisible(GravityCompat.Start)) _drawer.CloseDrawer(GravityCompat.Start);
			else _drawer.OpenDrawer(GravityCompat.Start);
			return true;
		}
		public virtual void OnDrawerOpened(AView drawerView) { }
		public virtual void OnDrawerClosed(AView drawerView) { }
		/// <summary>
		/// Slide steps change nothing here. Android's toggle moves its indicator with the slide
		/// offset.
		/// </summary>
		public virtual void OnDrawerSlide(AView drawerView, float slideOffset) { }
		public virtual void OnDrawerStateChanged(int newState) { }
	}
}
