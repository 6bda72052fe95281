// Stand-in for Android.App: the application context, activities (their lifecycle is driven by AndroidHost),
// services, dialogs, notifications, pending intents, alarms and the manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
	public interface IDialogInterface : IJavaObject { void Cancel(); void Dismiss(); }
	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }
	public class DialogClickEventArgs : EventArgs { public DialogClickEventArgs(int which) { Which = which; } public int Which { get; } }
}

namespace Android.App
{
	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }
	[Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
	[Flags] public enum NotificationDefaults { All = -1, Sound = 1, Vibrate = 2, Lights = 4 }
	[Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000, Immutable = 0x4000000 }
	public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; } = ScreenOrientation.Unspecified;
		public LaunchMode LaunchMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPathPrefix { get; set; }
		public string DataMimeType { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { public bool Exported { get; set; } }

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class PermissionAttribute : Attribute { public string Name { get; set; } }
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class UsesPermissionAttribute : Attribute { public UsesPermissionAttribute() { } public UsesPermissionAttribute(string name) { Name = name; } public string Name { get; set; } }

	public class Application : Context
	{
		public interface IActivityLifecycleCallbacks : IJavaObject
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityStarted(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityStopped(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityDestroyed(Activity activity);
		}

		internal readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();
		public Application() { }
		public static Context Context => AndroidHost.Application;
		/// <summary>Posts to the host's main thread.</summary>
		public static SynchronizationContext SynchronizationContext => AndroidHost.MainSynchronizationContext;
		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (Callbacks) Callbacks.Add(callback); }
		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (Callbacks) Callbacks.Remove(callback); }
	}

	public class ActionBar : Java.Lang.Object
	{
		internal ActionBar() { }
		public string Title { get; set; }
		public bool IsShowing { get; private set; } = true;
		public bool DisplayHomeAsUpEnabled { get; private set; }
		public bool HomeButtonEnabled { get; private set; }
		public bool DisplayShowTitleEnabled { get; private set; } = true;
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
		public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;
		public void SetDisplayShowTitleEnabled(bool showTitle) => DisplayShowTitleEnabled = showTitle;
		public void Show() => IsShowing = true;
		public void Hide() => IsShowing = false;
	}

	public class Activity : Context
	{
		internal enum States { New, Created, Started, Resumed, Paused, Stopped, Destroyed }
		internal States State;
		Window _window;
		FragmentManager _fm;
		ActionBar _actionBar;
		LayoutInflater _inflater;
		string _title;

		public Activity() { }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) { }

		public Intent Intent { get; set; }
		public Window Window => _window ?? (_window = new Window(this));
		public IWindowManager WindowManager { get; } = new WindowManagerImpl();
		public FragmentManager FragmentManager => _fm ?? (_fm = new FragmentManager(this));
		public ActionBar ActionBar => _actionBar ?? (_actionBar = new ActionBar { Title = _title });
		public LayoutInflater LayoutInflater => _inflater ?? (_inflater = LayoutInflater.From(this));
		public MenuInflater MenuInflater => new MenuInflater(this);
		public Application Application => AndroidHost.Application;
		public string Title { get => _title; set { _title = value; ActionBar.Title = value; } }
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed => State == States.Destroyed;
		/// <summary>Set by InvalidateOptionsMenu; the host rebuilds the menu when it is next asked for it.</summary>
		public bool OptionsMenuInvalidated { get; internal set; } = true;
		internal MenuBuilder Menu;

		public void SetContentView(int layoutResID) { Window.ContentView.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Window.ContentView, true); }
		public void SetContentView(View view) { Window.ContentView.RemoveAllViews(); Window.ContentView.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)); }
		public View FindViewById(int id) => Window.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

		/// <summary>
		/// The base lifecycle methods are empty, so an override that skips the base call goes
		/// unnoticed here. Android throws SuperNotCalledException in that case.
		/// </summary>
		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		/// <summary>
		/// Only fragment state is saved. Android's Activity also saves the state of the view
		/// hierarchy.
		/// </summary>
		protected virtual void OnSaveInstanceState(Bundle outState) => FragmentManager.SaveState(outState);
		public virtual void OnConfigurationChanged(Configuration newConfig) { }
		public virtual void OnLowMemory() => FragmentManager.LowMemory();
		/// <summary>Pops the fragment back stack, or finishes when it is empty.</summary>
		public virtual void OnBackPressed() { if (!FragmentManager.PopBackStackImmediate()) Finish(); }
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public void InvalidateOptionsMenu() => OptionsMenuInvalidated = true;

		public void RunOnUiThread(Action action) { if (AndroidHost.IsMainThread) action(); else AndroidHost.Post(action); }
		public virtual void Finish() => AndroidHost.Finish(this);

		internal void PerformCreate(Bundle b) { State = States.Created; FragmentManager.Dispatch(1); OnCreate(b); Lifecycle(c => c.OnActivityCreated(this, b)); if (!IsFinishing) FragmentManager.Dispatch(2); }
		internal void PerformStart() { OnStart(); State = States.Started; FragmentManager.Dispatch(3); Lifecycle(c => c.OnActivityStarted(this)); }
		internal void PerformRestart() => OnRestart();
		internal void PerformPostCreate(Bundle b) => OnPostCreate(b);
		internal void PerformResume() { OnResume(); State = States.Resumed; FragmentManager.Dispatch(4); Lifecycle(c => c.OnActivityResumed(this)); }
		internal void PerformPause() { FragmentManager.Dispatch(3); OnPause(); State = States.Paused; Lifecycle(c => c.OnActivityPaused(this)); }
		internal void PerformSaveInstanceState(Bundle b) { OnSaveInstanceState(b); Lifecycle(c => c.OnActivitySaveInstanceState(this, b)); }
		internal void PerformStop() { FragmentManager.Dispatch(2); OnStop(); State = States.Stopped; Lifecycle(c => c.OnActivityStopped(this)); }
		internal void PerformDestroy() { FragmentManager.Dispatch(0); OnDestroy(); State = States.Destroyed; Lifecycle(c => c.OnActivityDestroyed(this)); }
		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
		/// <summary>
		/// Callbacks run here after the override has returned. In Android they run inside the base
		/// OnCreate, OnStart, OnResume, OnPause, OnStop and OnDestroy, so at the point where the
		/// override calls the base.
		/// </summary>
		void Lifecycle(Action<Application.IActivityLifecycleCallbacks> a) { Application.IActivityLifecycleCallbacks[] cs; lock (Application.Callbacks) cs = Application.Callbacks.ToArray(); foreach (var c in cs) a(c); }
	}

	public abstract class Service : Context
	{
		protected Service() { }
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public virtual void OnDestroy() { }
		public void StopSelf() => AndroidHost.StopService(this);
	}

	/// <summary>Handles each start request with OnHandleIntent, then stops.</summary>
	public abstract class IntentService : Service
	{
		protected IntentService() { }
		protected IntentService(string name) { }
		protected abstract void OnHandleIntent(Intent intent);
		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			// OnHandleIntent runs on the calling thread before OnStartCommand returns, and each
			// request stops the service. Android's IntentService queues requests on a worker
			// thread and stops only after the last one, through StopSelf(startId).
			try { OnHandleIntent(intent); } finally { StopSelf(); }
			return StartCommandResult.NotSticky;
		}
	}

	/// <summary>One pending intent per kind, request code and intent (action, data, type, component), as in Android.</summary>
	public sealed class PendingIntent : Java.Lang.Object
	{
		internal enum Kinds { Activity, Service, Broadcast }
		static readonly List<PendingIntent> All = new List<PendingIntent>();
		readonly Kinds _kind;
		PendingIntent(Kinds kind, int requestCode, Intent intent) { _kind = kind; RequestCode = requestCode; Intent = intent; }
		public int RequestCode { get; }
		/// <summary>The intent this pending intent sends (a stand-in record; Android does not show it).</summary>
		public Intent Intent { get; private set; }

		static PendingIntent Get(Kinds kind, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			lock (All)
			{
				// Categories are not compared, and the component is compared only by class name.
				// Android's Intent.filterEquals also compares the categories, the package and the
				// whole component.
				var same = All.FirstOrDefault(p => p._kind == kind && p.RequestCode == requestCode && p.Intent.Action == intent.Action
					&& Equals(p.Intent.Data, intent.Data) && p.Intent.Type == intent.Type && p.Intent.Component?.ClassName == intent.Component?.ClassName);
				if (same != null && (flags & PendingIntentFlags.CancelCurrent) != 0) { All.Remove(same); same = null; }
				if (same != null)
				{
					if ((flags & PendingIntentFlags.UpdateCurrent) != 0) same.Intent = new Intent(intent);
					return same;
				}
				// OneShot and Immutable have no effect here. In Android a one-shot pending intent
				// can be sent only once, and an immutable one ignores any fill-in intent.
				if ((flags & PendingIntentFlags.NoCreate) != 0) return null;
				var created = new PendingIntent(kind, requestCode, new Intent(intent));
				All.Add(created);
				return created;
			}
		}
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kinds.Activity, requestCode, intent, flags);
		public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kinds.Service, requestCode, intent, flags);
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kinds.Broadcast, requestCode, intent, flags);
		public void Cancel() { lock (All) All.Remove(this); }
		public void Send() => Send(null, 0, null);
		/// <summary>Extras of fillInIntent are added to a copy of the intent before it is sent.</summary>
		public void Send(Context context, int code, Intent fillInIntent)
		{
			// A cancelled pending intent is still sent here. Android throws
			// PendingIntent.CanceledException instead.
			var intent = new Intent(Intent);
			// Only extras are merged, and code is unused. Android's Intent.fillIn also supplies
			// the action, data, type and categories that the stored intent leaves empty.
			if (fillInIntent != null) intent.PutExtras(fillInIntent);
			switch (_kind)
			{
				case Kinds.Activity: AndroidHost.StartActivity(intent); break;
				case Kinds.Service: AndroidHost.StartService(intent); break;
				default: AndroidHost.SendBroadcast(intent); break;
			}
		}
	}

	/// <summary>Alarms are kept in AndroidHost.Alarms and sent at their time from a timer.</summary>
	public class AlarmManager : Java.Lang.Object
	{
		public sealed class Alarm
		{
			internal Timer Timer;
			public AlarmType Type { get; internal set; }
			public long TriggerAtMillis { get; internal set; }
			public PendingIntent Operation { get; internal set; }
		}

		public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			Cancel(operation);
			var alarm = new Alarm { Type = type, TriggerAtMillis = triggerAtMillis, Operation = operation };
			var now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? Java.Lang.JavaSystem.CurrentTimeMillis() : SystemClock.ElapsedRealtime();
			// The alarm fires at its exact time here. Since Android 4.4, Set is inexact and the
			// system may defer the alarm to batch it with others.
			var delay = Math.Max(0, triggerAtMillis - now);
			lock (AndroidHost.Alarms) AndroidHost.Alarms.Add(alarm);
			// A delay of int.MaxValue milliseconds (about 24.8 days) or more gets no timer, so
			// such an alarm stays listed but is never sent here.
			if (delay < int.MaxValue)
				alarm.Timer = new Timer(_ => AndroidHost.Post(() => { lock (AndroidHost.Alarms) AndroidHost.Alarms.Remove(alarm); operation.Send(); }), null, delay, Timeout.Infinite);
		}
		public void Cancel(PendingIntent operation)
		{
			lock (AndroidHost.Alarms)
				foreach (var a in AndroidHost.Alarms.Where(a => a.Operation == operation).ToList()) { a.Timer?.Dispose(); AndroidHost.Alarms.Remove(a); }
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string ContentTitle { get; internal set; }
		public string ContentText { get; internal set; }
		public int Icon { get; internal set; }
		public Bitmap LargeIcon { get; internal set; }
		public NotificationDefaults Defaults { get; internal set; }
		public bool AutoCancel { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
		public int Number { get; internal set; }
		public override string ToString() => $"Notification(title={ContentTitle}, text={ContentText}, number={Number})";

		public class Builder : Java.Lang.Object
		{
			readonly Notification _n = new Notification();
			public Builder(Context context) { }
			public Builder SetContentTitle(string title) { _n.ContentTitle = title; return this; }
			public Builder SetContentText(string text) { _n.ContentText = text; return this; }
			public Builder SetSmallIcon(int icon) { _n.Icon = icon; return this; }
			public Builder SetLargeIcon(Bitmap icon) { _n.LargeIcon = icon; return this; }
			public Builder SetDefaults(NotificationDefaults defaults) { _n.Defaults = defaults; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
			public Builder SetNumber(int number) { _n.Number = number; return this; }
			public Notification Build() => (Notification)_n.MemberwiseClone();
		}
	}

	/// <summary>Posted notifications go to AndroidHost.Notifications, by id.</summary>
	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification) { lock (AndroidHost.Notifications) AndroidHost.Notifications[id] = notification; }
		public void Cancel(int id) { lock (AndroidHost.Notifications) AndroidHost.Notifications.Remove(id); }
	}

	public class ActivityManager : Java.Lang.Object
	{
		public class RunningTaskInfo : Java.Lang.Object
		{
			public ComponentName BaseActivity { get; internal set; }
			public ComponentName TopActivity { get; internal set; }
			public int NumActivities { get; internal set; }
		}
		/// <summary>This application's task when it has an activity, otherwise none: since Android 5 the list
		/// holds only the caller's own tasks.</summary>
		public IList<RunningTaskInfo> GetRunningTasks(int maxNum)
		{
			var stack = AndroidHost.Activities;
			if (stack.Count == 0) return new List<RunningTaskInfo>();
			return new List<RunningTaskInfo> { new RunningTaskInfo { TopActivity = new ComponentName(stack.Last(), stack.Last().GetType()), BaseActivity = new ComponentName(stack[0], stack[0].GetType()), NumActivities = stack.Count } }.Take(maxNum).ToList();
		}
	}

	/// <summary>A dialog's content sits in its own window; shown dialogs are listed in AndroidHost.Dialogs.</summary>
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		bool _created;
		public Dialog(Context context) : this(context, 0) { }
		public Dialog(Context context, int themeResId) { Context = context; Window = new Window(context); }
		public Context Context { get; }
		public Window Window { get; }
		public string Title { get; private set; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public void SetTitle(string title) => Title = title;
		public void SetCancelable(bool flag) => Cancelable = flag;
		public void SetContentView(View view) { Window.ContentView.RemoveAllViews(); Window.ContentView.AddView(view); }
		public View FindViewById(int id) => Window.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
		protected virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual void Show()
		{
			if (!_created) { _created = true; OnCreate(null); }
			if (IsShowing) return;
			IsShowing = true;
			lock (AndroidHost.Dialogs) AndroidHost.Dialogs.Add(this);
		}
		public void Hide() { IsShowing = false; lock (AndroidHost.Dialogs) AndroidHost.Dialogs.Remove(this); }
		public void Dismiss()
		{
			bool was;
			lock (AndroidHost.Dialogs) was = AndroidHost.Dialogs.Remove(this);
			if (!was && !IsShowing) return;
			IsShowing = false;
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}
		public void Cancel() { CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
	}

	/// <summary>Title, message, custom view and up to three buttons (android.R.id.button1/2/3) in a vertical layout.</summary>
	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
		protected AlertDialog(Context context) : base(context) { }
		public string Message { get; private set; }
		View _view;
		public void SetMessage(string message) => Message = message;
		public void SetView(View view) => _view = view;
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => _buttons[whichButton] = (text, handler);
		public Button GetButton(int whichButton) => FindViewById(whichButton == -1 ? Android.Resource.Id.Button1 : whichButton == -2 ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3) as Button;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			var root = new LinearLayout(Context) { Orientation = Android.Widget.Orientation.Vertical };
			if (Title != null) root.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = Title });
			if (Message != null) root.AddView(new TextView(Context) { Id = Android.Resource.Id.Message, Text = Message });
			if (_view != null) root.AddView(_view);
			foreach (var which in new[] { -1, -3, -2 }.Where(_buttons.ContainsKey))
			{
				var b = new Button(Context) { Id = which == -1 ? Android.Resource.Id.Button1 : which == -2 ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3, Text = _buttons[which].Text };
				var handler = _buttons[which].Handler;
				b.Click += (s, e) => { handler?.Invoke(this, new DialogClickEventArgs(which)); Dismiss(); };
				root.AddView(b);
			}
			SetContentView(root);
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog _d;
			bool _cancelable = true;
			public Builder(Context context) { _d = new AlertDialog(context); }
			public Builder SetTitle(string title) { _d.SetTitle(title); return this; }
			public Builder SetMessage(string message) { _d.SetMessage(message); return this; }
			public Builder SetView(View view) { _d.SetView(view); return this; }
			public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _d.SetButton(-1, text, handler); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _d.SetButton(-2, text, handler); return this; }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _d.SetButton(-3, text, handler); return this; }
			/// <summary>
			/// Every Create and Show on one builder returns the same dialog. Android's Builder
			/// makes a new AlertDialog on each call.
			/// </summary>
			public AlertDialog Create() { _d.SetCancelable(_cancelable); return _d; }
			public AlertDialog Show() { var d = Create(); d.Show(); return d; }
		}
	}
}
