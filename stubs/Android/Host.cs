// Part of the Android stand-in, not of Android itself: AndroidHost plays the device. It holds the folders, the
// main (UI) thread, the activity back stack, services and broadcasts, and records what the app asks of other apps
// (intents it cannot resolve itself), of the status bar (notifications), and dialogs, toasts and alarms.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public static class AndroidHost
	{
		// ---- configuration (set by the host before starting the app) ----
		/// <summary>The app's private data folder: files/, cache/, shared_prefs/.</summary>
		public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "android-host");
		/// <summary>The head's Assets folder (MelnoVia.Droid/src/CalriRa/Droid/Assets).</summary>
		public static string AssetsFolder { get; set; }
		/// <summary>The head's Resources folder (layout/, values/, drawable*/).</summary>
		public static string ResourcesFolder { get; set; }
		/// <summary>External storage root; defaults to &lt;DataFolder&gt;/external.</summary>
		public static string ExternalStorageFolder { get; set; }
		public static string ExternalStorageState { get; set; } = "mounted";
		public static string PackageName { get; set; } = "calrira.droid";
		public static int ScreenWidth { get; set; } = 1080;
		public static int ScreenHeight { get; set; } = 1920;
		public static float Density { get; set; } = 3;
		/// <summary>How many rows a list view builds, from its first visible position.</summary>
		public static int ListRowLimit { get; set; } = 50;
		/// <summary>The application's generated Resource classes (e.g. typeof(CalriRa.Droid.Resource)).</summary>
		public static List<Type> ResourceTypes { get; } = new List<Type>();
		/// <summary>The device's hosts file: host name to IP address, asked before DNS.</summary>
		public static Dictionary<string, string> HostAddresses { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public static HashSet<string> EnabledLocationProviders { get; } = new HashSet<string> { "gps", "network" };
		static bool _network = true;
		/// <summary>Changing it broadcasts CONNECTIVITY_CHANGE.</summary>
		public static bool NetworkConnected
		{
			get => _network;
			set { if (_network == value) return; _network = value; SendBroadcast(new Intent(Android.Net.ConnectivityManager.ConnectivityAction)); }
		}

		public static void RegisterResources(params Type[] types)
		{
			foreach (var t in types) if (!ResourceTypes.Contains(t)) ResourceTypes.Add(t);
			Android.Runtime.ResourceIdManager.UpdateIdValues();
			// Splat on Android loads a resource by its drawable name, with any file extension stripped.
			Splat.PlatformBitmapLoader.ResourceOpener = name => ResourceTable.DrawableFile(Path.GetFileNameWithoutExtension(name)) is string file ? File.OpenRead(file) : null;
		}

		// ---- what the app asked for ----
		/// <summary>Intents for other apps (browser, mail, dialer, share sheet, calendar, maps…), in order.</summary>
		public static List<Intent> ExternalIntents { get; } = new List<Intent>();
		public static Dictionary<int, Notification> Notifications { get; } = new Dictionary<int, Notification>();
		/// <summary>Dialogs being shown, the last on top.</summary>
		public static List<Dialog> Dialogs { get; } = new List<Dialog>();
		public static List<Toast> Toasts { get; } = new List<Toast>();
		public static List<AlarmManager.Alarm> Alarms { get; } = new List<AlarmManager.Alarm>();
		/// <summary>Exceptions thrown by work posted to the main thread (each is also written to stderr).</summary>
		public static List<Exception> Errors { get; } = new List<Exception>();

		// ---- shared objects ----
		public static Application Application { get; set; } = new Application();
		internal static readonly AssetManager Assets = new AssetManager();
		internal static readonly Resources Resources = new Resources();
		internal static readonly Resources.Theme Theme = Resources.NewTheme();
		public static DisplayMetrics DisplayMetrics => new DisplayMetrics
		{
			Density = Density, ScaledDensity = Density, WidthPixels = ScreenWidth, HeightPixels = ScreenHeight
		};
		static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>();
		internal static Java.Lang.Object SystemService(string name)
		{
			lock (Services)
			{
				if (Services.TryGetValue(name, out var s)) return s;
				switch (name)
				{
					case Context.ConnectivityService: s = new Android.Net.ConnectivityManager(); break;
					case Context.AlarmService: s = new AlarmManager(); break;
					case Context.NotificationService: s = new NotificationManager(); break;
					case Context.ActivityService: s = new ActivityManager(); break;
					case Context.PowerService: s = new PowerManager(); break;
					case Context.LocationService: s = new Android.Locations.LocationManager(); break;
					default: return null;
				}
				return Services[name] = s;
			}
		}
		static Java.IO.File Dir(string path) { Directory.CreateDirectory(path); return new Java.IO.File(path); }
		internal static Java.IO.File DataDir(string sub) => Dir(Path.Combine(DataFolder, sub));
		internal static Java.IO.File ExternalDir(string sub) =>
			Dir(Path.Combine(ExternalStorageFolder ?? Path.Combine(DataFolder, "external"), sub == null ? "" : Path.Combine("Android", "data", PackageName, sub)));

		// ---- the main thread ----
		static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
		static readonly Thread Main = StartMain();
		static int _busy;
		public static bool IsMainThread => Thread.CurrentThread == Main;
		public static SynchronizationContext MainSynchronizationContext { get; } = new HostSynchronizationContext();

		static Thread StartMain()
		{
			var t = new Thread(() =>
			{
				SynchronizationContext.SetSynchronizationContext(MainSynchronizationContext);
				foreach (var action in Queue.GetConsumingEnumerable())
				{
					try { action(); }
					catch (Exception e) { lock (Errors) Errors.Add(e); Console.Error.WriteLine("Exception on the main thread: " + e); }
					finally { Interlocked.Decrement(ref _busy); }
				}
			}) { IsBackground = true, Name = "android-main" };
			t.Start();
			return t;
		}

		public static void Post(Action action) { Interlocked.Increment(ref _busy); Queue.Add(action); }
		public static void PostDelayed(Action action, long delayMillis) => Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Post(action));
		/// <summary>Runs the action on the main thread and waits for it; its exception is rethrown here.</summary>
		public static void Invoke(Action action)
		{
			if (IsMainThread) { action(); return; }
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
				done.Wait();
			}
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
		}
		public static T Invoke<T>(Func<T> func) { T result = default; Invoke(() => { result = func(); }); return result; }
		/// <summary>Waits until the main thread has had nothing to do for quietMillis; false on timeout.</summary>
		public static bool WaitIdle(int quietMillis = 100, int timeoutMillis = 10000)
		{
			if (IsMainThread) throw new InvalidOperationException("WaitIdle cannot run on the main thread");
			var clock = Stopwatch.StartNew();
			long quietSince = 0;
			while (clock.ElapsedMilliseconds < timeoutMillis)
			{
				if (Volatile.Read(ref _busy) > 0) quietSince = clock.ElapsedMilliseconds;
				else if (clock.ElapsedMilliseconds - quietSince >= quietMillis) return true;
				Thread.Sleep(5);
			}
			return false;
		}
		static void OnMain(Action action) { if (IsMainThread) action(); else Post(action); }

		sealed class HostSynchronizationContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => AndroidHost.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
			public override SynchronizationContext CreateCopy() => this;
		}

		// ---- application types (the "manifest") ----
		static readonly Dictionary<Type, List<Type>> TypeCache = new Dictionary<Type, List<Type>>();
		static int _assemblyCount;
		static List<Type> AppTypes(Type baseType)
		{
			lock (TypeCache)
			{
				var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
				if (assemblies.Length != _assemblyCount) { TypeCache.Clear(); _assemblyCount = assemblies.Length; }
				if (TypeCache.TryGetValue(baseType, out var list)) return list;
				return TypeCache[baseType] = assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t) && t.Assembly != typeof(AndroidHost).Assembly).ToList();
			}
		}
		static ActivityAttribute ActivityInfo(Type t) => t.GetCustomAttribute<ActivityAttribute>(false);

		static bool Matches(IntentFilterAttribute f, Intent intent, bool activity)
		{
			if (f.Actions == null || !f.Actions.Contains(intent.Action)) return false;
			var categories = f.Categories ?? new string[0];
			if (intent.Categories.Concat(activity ? new[] { Intent.CategoryDefault } : new string[0]).Any(c => !categories.Contains(c))) return false;
			var data = intent.Data;
			if (f.DataScheme == null) { if (data != null && f.DataMimeType == null) return false; }
			else if (data == null || !string.Equals(data.Scheme, f.DataScheme, StringComparison.OrdinalIgnoreCase)
				|| f.DataHost != null && !string.Equals(data.Host, f.DataHost, StringComparison.OrdinalIgnoreCase)
				|| f.DataPathPrefix != null && !(data.Path ?? "").StartsWith(f.DataPathPrefix)) return false;
			if (intent.Type == null) return f.DataMimeType == null;
			return f.DataMimeType != null && (f.DataMimeType == "*/*" || f.DataMimeType == intent.Type
				|| f.DataMimeType.EndsWith("/*") && intent.Type.StartsWith(f.DataMimeType.Substring(0, f.DataMimeType.Length - 1)));
		}

		static Type Resolve(Intent intent, Type baseType, bool activity)
		{
			var c = intent.Component;
			if (c != null)
			{
				if (c.Type != null) return baseType.IsAssignableFrom(c.Type) ? c.Type : null;
				return c.PackageName == PackageName ? AppTypes(baseType).FirstOrDefault(t => t.FullName == c.ClassName || t.Name == c.ClassName.Split('.').Last()) : null;
			}
			return AppTypes(baseType).FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>(false).Any(f => Matches(f, intent, activity)));
		}

		// ---- activities ----
		static readonly List<Activity> Stack = new List<Activity>();
		static readonly Queue<Action> Deferred = new Queue<Action>();
		static bool _inTransition;

		/// <summary>The activity back stack, bottom first.</summary>
		public static IReadOnlyList<Activity> Activities { get { lock (Stack) return Stack.ToList(); } }
		public static Activity CurrentActivity { get { lock (Stack) return Stack.LastOrDefault(); } }

		/// <summary>Runs an activity change; changes asked for while one runs (from lifecycle methods, click handlers…)
		/// follow once it is over, as Android runs them after the current message.</summary>
		static void Transition(Action action)
		{
			if (_inTransition) { Deferred.Enqueue(action); return; }
			_inTransition = true;
			try { action(); while (Deferred.Count > 0) Deferred.Dequeue()(); }
			finally { _inTransition = false; Deferred.Clear(); }
		}

		/// <summary>What Context.StartActivity does: an explicit intent (or one matching an activity's IntentFilter)
		/// starts that activity; any other is recorded in ExternalIntents.</summary>
		public static void StartActivity(Intent intent) { var copy = new Intent(intent); OnMain(() => Transition(() => Launch(copy))); }

		/// <summary>For the host: starts the activity on the main thread and waits; returns the current activity.</summary>
		public static Activity Start(Intent intent) => Invoke(() => { Transition(() => Launch(new Intent(intent))); return CurrentActivity; });

		/// <summary>For the host: starts the activity marked MainLauncher = true (the one of the head assembly, if given).</summary>
		public static Activity LaunchMainActivity(Assembly head = null)
		{
			var main = AppTypes(typeof(Activity)).FirstOrDefault(t => ActivityInfo(t)?.MainLauncher == true && (head == null || t.Assembly == head)) ?? throw new InvalidOperationException("No activity has MainLauncher = true");
			return Start(new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetComponent(new ComponentName(PackageName, main.FullName) { Type = main }));
		}

		static void Launch(Intent intent)
		{
			var type = Resolve(intent, typeof(Activity), true);
			if (type == null) { lock (ExternalIntents) ExternalIntents.Add(intent); return; }
			var info = ActivityInfo(type);
			var top = CurrentActivity;
			Activity existing = null;
			if (info?.LaunchMode == LaunchMode.SingleTask || (intent.Flags & ActivityFlags.ClearTop) != 0) existing = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
			else if (info?.LaunchMode == LaunchMode.SingleTop && top?.GetType() == type) existing = top;
			if (existing != null)
			{
				foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
				{
					above.IsFinishing = true;
					Remove(above);
				}
				existing.PerformNewIntent(intent);
				ResumeTop();
				return;
			}
			if (top?.State == Activity.States.Resumed) top.PerformPause();
			var activity = (Activity)Activator.CreateInstance(type, true);
			activity.Intent = intent;
			if (info?.Label != null) activity.Title = ResourceTable.Resolve(info.Label);
			if (info != null) activity.RequestedOrientation = info.ScreenOrientation;
			lock (Stack) Stack.Add(activity);
			activity.PerformCreate(null);
			if (activity.IsFinishing) return;
			activity.PerformStart();
			activity.PerformPostCreate(null);
			activity.PerformResume();
			if (top == null) return;
			top.PerformSaveInstanceState(new Bundle());
			top.PerformStop();
			if (ActivityInfo(top.GetType())?.NoHistory == true || (top.Intent?.Flags & ActivityFlags.NoHistory) != 0) { top.IsFinishing = true; Remove(top); }
		}

		/// <summary>Pauses, stops and destroys an activity and takes it off the stack.</summary>
		static void Remove(Activity a)
		{
			lock (Stack) if (!Stack.Remove(a)) return;
			if (a.State == Activity.States.Resumed) a.PerformPause();
			if (a.State == Activity.States.Started || a.State == Activity.States.Paused) a.PerformStop();
			a.PerformDestroy();
		}

		static void ResumeTop()
		{
			var top = CurrentActivity;
			if (top == null || top.State == Activity.States.Resumed) return;
			if (top.State == Activity.States.Stopped) { top.PerformRestart(); top.PerformStart(); }
			else if (top.State == Activity.States.Created) top.PerformStart();
			top.PerformResume();
		}

		internal static void Finish(Activity a)
		{
			a.IsFinishing = true;
			OnMain(() => Transition(() =>
			{
				bool wasTop;
				lock (Stack) { if (!Stack.Contains(a)) return; wasTop = a == Stack.Last(); }
				if (a.State == Activity.States.Resumed) a.PerformPause();
				lock (Stack) Stack.Remove(a);
				if (wasTop) ResumeTop();
				if (a.State == Activity.States.Started || a.State == Activity.States.Paused) a.PerformStop();
				a.PerformDestroy();
			}));
		}

		/// <summary>For the host: the back key. A shown dialog takes it first (cancelled if cancelable).</summary>
		public static void PressBack() => Invoke(() => Transition(() =>
		{
			Dialog dialog;
			lock (Dialogs) dialog = Dialogs.LastOrDefault();
			if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
			CurrentActivity?.OnBackPressed();
		}));

		// ---- options menu ----
		/// <summary>For the host: the current activity's options menu, built again when it was invalidated.</summary>
		public static MenuBuilder GetOptionsMenu() => Invoke(() =>
		{
			var a = CurrentActivity;
			if (a == null) return null;
			if (a.Menu == null || a.OptionsMenuInvalidated)
			{
				var menu = new MenuBuilder();
				a.OptionsMenuInvalidated = false;
				a.OnCreateOptionsMenu(menu);
				a.FragmentManager.CreateOptionsMenu(menu, a.MenuInflater);
				a.OnPrepareOptionsMenu(menu);
				a.Menu = menu;
			}
			return a.Menu;
		});

		/// <summary>For the host: picks the menu item with this title: the activity, then its fragments, may take it;
		/// otherwise its intent is started.</summary>
		public static void SelectMenuItem(string title)
		{
			var item = GetOptionsMenu()?.Items.FirstOrDefault(i => i.Title == title && i.IsVisible) ?? throw new ArgumentException("No menu item \"" + title + "\"");
			SelectMenuItem(item);
		}
		/// <summary>For the host: the action bar's home/up button.</summary>
		public static void SelectHome() => SelectMenuItem((MenuBuilder.Item)new MenuBuilder().Add(0, Android.Resource.Id.Home, 0, "Home"));
		public static void SelectMenuItem(IMenuItem item) => Invoke(() => Transition(() =>
		{
			var a = CurrentActivity;
			if (a == null || a.OnOptionsItemSelected(item) || a.FragmentManager.OptionsItemSelected(item)) return;
			if (item.Intent != null) a.StartActivity(item.Intent);
		}));

		// ---- services and broadcasts ----
		static readonly Dictionary<Type, Service> Running = new Dictionary<Type, Service>();
		static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();
		static int _startId;

		/// <summary>The service is created once (OnCreate) and gets each start request (OnStartCommand) on the main thread.</summary>
		public static ComponentName StartService(Intent intent)
		{
			var copy = new Intent(intent);
			Post(() =>
			{
				var type = Resolve(copy, typeof(Service), false) ?? throw new Java.Lang.IllegalArgumentException("Service not found: " + copy);
				Service service;
				lock (Running)
					if (!Running.TryGetValue(type, out service))
					{
						service = Running[type] = (Service)Activator.CreateInstance(type, true);
						service.OnCreate();
					}
				service.OnStartCommand(copy, 0, Interlocked.Increment(ref _startId));
			});
			return intent.Component;
		}

		internal static void StopService(Service service)
		{
			lock (Running) if (!Running.Remove(service.GetType())) return;
			service.OnDestroy();
		}

		internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (Receivers) Receivers.Add((receiver, filter)); }
		internal static void UnregisterReceiver(BroadcastReceiver receiver) { lock (Receivers) Receivers.RemoveAll(r => r.Receiver == receiver); }

		/// <summary>Delivered on the main thread to registered receivers whose filter has the action, and to receiver
		/// classes whose [IntentFilter] has it (a new instance each time, as declared in a manifest).</summary>
		public static void SendBroadcast(Intent intent)
		{
			var copy = new Intent(intent);
			Post(() =>
			{
				List<BroadcastReceiver> targets;
				lock (Receivers) targets = Receivers.Where(r => copy.Component == null && r.Filter.HasAction(copy.Action)).Select(r => r.Receiver).ToList();
				var declared = copy.Component != null ? new[] { Resolve(copy, typeof(BroadcastReceiver), false) }.Where(t => t != null)
					: AppTypes(typeof(BroadcastReceiver)).Where(t => t.GetCustomAttributes<IntentFilterAttribute>(false).Any(f => Matches(f, copy, false)));
				targets.AddRange(declared.Select(t => (BroadcastReceiver)Activator.CreateInstance(t, true)));
				foreach (var r in targets) r.OnReceive(Application, copy);
			});
		}

		/// <summary>For the host: taps a posted notification (sends its content intent; auto-cancel removes it).</summary>
		public static void TapNotification(int id) => Invoke(() => Transition(() =>
		{
			Notification n;
			lock (Notifications) { if (!Notifications.TryGetValue(id, out n)) throw new ArgumentException("No notification " + id); if (n.AutoCancel) Notifications.Remove(id); }
			n.ContentIntent?.Send();
		}));

		// ---- views ----
		/// <summary>The id's name ("id/title", "layout/list", "android:id/list"), or null.</summary>
		public static string ResourceName(int id) => ResourceTable.NameOf(id);

		/// <summary>For the host: the view with this id name ("title" for @+id/title) in the top dialog or the current activity,
		/// the shown one first (a pager's other pages hold the same ids).</summary>
		public static View FindView(string idName) => Invoke(() =>
		{
			var id = ResourceTable.IdOf("id", idName);
			if (id == 0) return null;
			Dialog dialog;
			lock (Dialogs) dialog = Dialogs.LastOrDefault();
			View In(Window w) => w == null ? null : FindShown(w.DecorView, v => v.Id == id) ?? w.FindViewById(id);
			return In(dialog?.Window) ?? In(CurrentActivity?.Window);
		});
		/// <summary>For the host, on the main thread: the first shown view (visible, and on screen in its parent) under v that matches.</summary>
		public static View FindShown(View v, Func<View, bool> match)
		{
			if (v.Visibility != ViewStates.Visible) return null;
			if (match(v)) return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					if (g.IsChildOnScreen(g.GetChildAt(i)) && FindShown(g.GetChildAt(i), match) is View found) return found;
			return null;
		}

		/// <summary>For the host: a tap. The view, or its nearest ancestor, that handles clicks gets it; a row of a list
		/// gets an item click.</summary>
		public static void Tap(View view) => Invoke(() => Transition(() =>
		{
			for (var v = view; v != null; v = v.Parent as View)
			{
				if (v.HasOnClickListeners || v is CompoundButton) { v.PerformClick(); return; }
				if (v.Parent is AdapterView list)
				{
					var position = list.GetPositionForView(v);
					list.PerformItemClick(v, position, (list as AbsListView)?.Adapter?.GetItemId(position) ?? position);
					return;
				}
			}
			view.PerformClick();
		}));
		/// <summary>For the host: taps the shown row at that item position (from 0) of a list.</summary>
		public static void TapRow(AdapterView list, int position) =>
			Tap(Invoke(() => list.GetChildAt(position - list.FirstVisiblePosition)) ?? throw new ArgumentException("Row " + (position + 1) + " of the list is not shown"));
		public static void Tap(string idName) => Tap(FindView(idName) ?? throw new ArgumentException("No view @id/" + idName + " on the screen"));
		/// <summary>For the host: a touch (down, up) on a text that a shown view draws itself (a calendar's day), where it is drawn.</summary>
		public static void TapDrawnText(string text) => Invoke(() => Transition(() =>
		{
			bool TouchIn(View v)
			{
				if (v.Visibility != ViewStates.Visible) return false;
				if (v is ViewGroup g) { for (int i = 0; i < g.ChildCount; i++) if (g.IsChildOnScreen(g.GetChildAt(i)) && TouchIn(g.GetChildAt(i))) return true; return false; }
				foreach (var t in DrawnTexts(v).Where(t => t.Text == text))
				{
					v.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, t.X, t.Y, 0));
					v.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, t.X, t.Y, 0));
					return true;
				}
				return false;
			}
			if (CurrentActivity == null || !TouchIn(CurrentActivity.Window.ContentView)) throw new ArgumentException("Nothing named or showing \"" + text + "\"");
		}));
		/// <summary>For the host: a swipe on a list that moves it by the rows it shows, up (back) or down.</summary>
		public static void Scroll(AbsListView list, bool up) => Invoke(() => Transition(() =>
			list.SmoothScrollToPositionFromTop(Math.Max(0, list.FirstVisiblePosition + (up ? -1 : 1) * Math.Max(1, list.ChildCount)), 0, 250)));
		/// <summary>The texts a view without children draws itself, with their places; Marked when a circle is drawn on it (a marked day).</summary>
		static List<(string Text, float X, float Y, bool Marked)> DrawnTexts(View v)
		{
			var canvas = new Android.Graphics.Canvas();
			v.Draw(canvas);
			var marked = canvas.Circles.Select(c => canvas.Texts.OrderBy(t => Math.Abs(t.X - c.X) + Math.Abs(t.Y - c.Y)).FirstOrDefault()).ToList();
			return canvas.Texts.Where(t => t.Text.Length > 0).Select(t => (t.Text, t.X, t.Y, marked.Contains(t))).ToList();
		}
		/// <summary>For the host: types text into a field (replacing its text, which raises TextChanged).</summary>
		public static void EnterText(string idName, string text) => Invoke(() => ((TextView)(FindView(idName) ?? throw new ArgumentException("No view @id/" + idName))).Text = text);

		/// <summary>For the host: the visible views of the current activity and of the shown dialogs, one per line
		/// (type, @id, text or state), the action bar title and the options menu.</summary>
		public static string DescribeScreen() => Invoke(() =>
		{
			var a = CurrentActivity;
			var sb = new StringBuilder();
			if (a == null) return "(no activity)\n";
			a.Window.DecorView.ViewTreeObserver.DispatchOnPreDraw();
			sb.Append("[").Append(a.GetType().Name).Append("]");
			if (a.ActionBar.IsShowing) sb.Append(" title: ").Append(a.ActionBar.Title).Append(a.ActionBar.DisplayHomeAsUpEnabled ? " (up)" : "");
			var menu = GetOptionsMenu().Items.Where(i => i.IsVisible).Select(i => i.Title).ToList();
			if (menu.Count > 0) sb.Append(" | menu: ").Append(string.Join(", ", menu));
			sb.AppendLine();
			Describe(a.Window.ContentView, 1, sb);
			List<Dialog> dialogs;
			lock (Dialogs) dialogs = Dialogs.ToList();
			foreach (var d in dialogs) { sb.Append("[dialog]").Append(d.Title == null ? "" : " " + d.Title).AppendLine(); Describe(d.Window.ContentView, 1, sb); }
			return sb.ToString();
		});

		static void Describe(View v, int depth, StringBuilder sb)
		{
			if (v.Visibility != ViewStates.Visible) return;
			var name = v.Id == View.NoId ? null : ResourceTable.NameOf(v.Id);
			sb.Append(' ', depth * 2).Append(v.GetType().Name);
			if (name != null) sb.Append(" @").Append(name.Substring(name.IndexOf('/') + 1));
			switch (v)
			{
				case CompoundButton c: sb.Append(c.Checked ? " [x] " : " [ ] ").Append('"').Append(c.Text).Append('"'); break;
				case EditText e: sb.Append(" [").Append(e.Text).Append(']').Append(string.IsNullOrEmpty(e.Text) && e.Hint != null ? " hint \"" + e.Hint + "\"" : ""); break;
				case TextView t: if (!string.IsNullOrEmpty(t.Text)) sb.Append(" \"").Append(t.Text).Append('"'); break;
				case ImageView i: if (i.Drawable != null) sb.Append(" (image)"); break;
				case ProgressBar p: sb.Append(p.Indeterminate ? " (busy)" : " " + p.Progress + "/" + p.Max); break;
				case Android.Webkit.WebView w: sb.Append(" ").Append(w.Url).Append(w.Data == null ? "" : " \"" + Regex.Replace(Regex.Replace(w.Data, "<style.*?</style>|<[^>]*>", " "), @"\s+", " ").Trim() + "\""); break;
				case AbsListView l: sb.Append(" (").Append(l.Adapter?.Count ?? 0).Append(" items)"); break;
				case View d when !(v is ViewGroup) && DrawnTexts(d) is var texts && texts.Count > 0:
					sb.Append(" \"").Append(string.Join(" ", texts.Select(t => t.Text + (t.Marked ? "*" : "")))).Append('"'); break;
			}
			sb.AppendLine();
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					if (g.IsChildOnScreen(g.GetChildAt(i))) Describe(g.GetChildAt(i), depth + 1, sb);
		}

		/// <summary>For tests: destroys every activity and forgets services, receivers and all records.</summary>
		public static void Reset() => Invoke(() =>
		{
			foreach (var a in Activities.Reverse()) { a.IsFinishing = true; Remove(a); }
			lock (Running) Running.Clear();
			lock (Receivers) Receivers.Clear();
			lock (Alarms) { foreach (var al in Alarms) al.Timer?.Dispose(); Alarms.Clear(); }
			lock (ExternalIntents) ExternalIntents.Clear();
			lock (Notifications) Notifications.Clear();
			lock (Dialogs) Dialogs.Clear();
			lock (Toasts) Toasts.Clear();
			lock (Errors) Errors.Clear();
		});
	}
}
