// Stand-in for Android.Content and Android.Content.PM: contexts over the host's folders, intents, intent filters,
// broadcast receivers and shared preferences kept as XML files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768 }

	[Flags] public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000, SingleTop = 0x20000000, NoHistory = 0x40000000, ClearTask = 0x8000, GrantReadUriPermission = 0x1 }

	public class Context : Java.Lang.Object
	{
		public const string ActivityService = "activity", AlarmService = "alarm", ConnectivityService = "connectivity",
			LayoutInflaterService = "layout_inflater", LocationService = "location", NotificationService = "notification",
			PowerService = "power", WindowService = "window";

		public virtual string PackageName => AndroidHost.PackageName;
		public virtual Context ApplicationContext => Application.Context;
		public virtual Java.IO.File FilesDir => AndroidHost.DataDir("files");
		public virtual Java.IO.File CacheDir => AndroidHost.DataDir("cache");
		public virtual Java.IO.File ExternalCacheDir => AndroidHost.ExternalDir("cache");
		public virtual Java.IO.File GetExternalFilesDir(string type) => AndroidHost.ExternalDir(type == null ? "files" : Path.Combine("files", type));
		/// <summary>
		/// Only the Append bit of the mode is read here, so the world-readable and world-writeable
		/// modes, which Android may reject with a SecurityException, pass without error in this
		/// stub.
		/// </summary>
		public virtual Stream OpenFileOutput(string name, FileCreationMode mode) =>
			new FileStream(Path.Combine(FilesDir.Path, name), (mode & FileCreationMode.Append) != 0 ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		public virtual AssetManager Assets => AndroidHost.Assets;
		public virtual Resources Resources => AndroidHost.Resources;
		public virtual Resources.Theme Theme => AndroidHost.Theme;
		public string GetString(int resId) => Resources.GetString(resId);
		public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => Theme.ObtainStyledAttributes(resid, attrs);
		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => Theme.ObtainStyledAttributes(set, attrs, 0, 0);
		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => Theme.ObtainStyledAttributes(set, attrs, defStyleAttr, defStyleRes);
		/// <summary>
		/// The mode argument is ignored here, so a world-readable or world-writeable mode is
		/// accepted silently, where Android may reject it.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService: return LayoutInflater.From(this);
				case WindowService: return (Java.Lang.Object)(this as Activity)?.WindowManager ?? new WindowManagerImpl();
				default: return AndroidHost.SystemService(name);
			}
		}

		public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(intent);
		public virtual ComponentName StartService(Intent service) => AndroidHost.StartService(service);
		public virtual void SendBroadcast(Intent intent) => AndroidHost.SendBroadcast(intent);
		/// <summary>
		/// Always null here; Android returns a sticky broadcast that matches the filter, or null
		/// when there is none.
		/// </summary>
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidHost.RegisterReceiver(receiver, filter); return null; }
		public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidHost.UnregisterReceiver(receiver);
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public ComponentName(Context context, Type type) : this(context.PackageName, type.FullName) { Type = type; }
		public string PackageName { get; }
		public string ClassName { get; }
		/// <summary>The .NET class of an explicit component of this application, when known.</summary>
		public Type Type { get; internal set; }
		public string FlattenToString() => PackageName + "/" + ClassName;
		public override string ToString() => "ComponentInfo{" + FlattenToString() + "}";
	}

	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionMain = "android.intent.action.MAIN", ActionView = "android.intent.action.VIEW",
			ActionSend = "android.intent.action.SEND", ActionSendto = "android.intent.action.SENDTO", ActionDial = "android.intent.action.DIAL",
			ActionInsert = "android.intent.action.INSERT",
			CategoryDefault = "android.intent.category.DEFAULT", CategoryBrowsable = "android.intent.category.BROWSABLE",
			CategoryLauncher = "android.intent.category.LAUNCHER",
			ExtraText = "android.intent.extra.TEXT", ExtraSubject = "android.intent.extra.SUBJECT", ExtraStream = "android.intent.extra.STREAM",
			ExtraEmail = "android.intent.extra.EMAIL";

		Bundle _extras;
		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { SetClass(packageContext, type); }
		public Intent(Intent o)
		{
			Action = o.Action; Data = o.Data; Type = o.Type; Component = o.Component; Flags = o.Flags;
			Categories = new List<string>(o.Categories);
			if (o._extras != null) _extras = new Bundle(o._extras);
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString => Data?.ToString();
		public string Type { get; set; }
		public ComponentName Component { get; set; }
		public ActivityFlags Flags { get; set; }
		public List<string> Categories { get; private set; } = new List<string>();
		/// <summary>A copy of the extras, or null when there are none (as in Android).</summary>
		public Bundle Extras => _extras == null ? null : new Bundle(_extras);

		public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext ?? Application.Context, type); return this; }
		public Intent SetClassName(string packageName, string className) { Component = new ComponentName(packageName, className); return this; }
		public Intent SetComponent(ComponentName component) { Component = component; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddCategory(string category) { Categories.Add(category); return this; }

		Bundle E => _extras ?? (_extras = new Bundle());
		public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
		public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
		public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
		public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
		public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }
		internal Intent PutExtras(Intent src) { if (src._extras != null) E.PutAll(src._extras); return this; }
		public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);
		public string GetStringExtra(string name) => _extras?.GetString(name);
		public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);
		public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);
		public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
		public long GetLongExtra(string name, long defaultValue) => _extras == null ? defaultValue : _extras.GetLong(name, defaultValue);

		public override string ToString() =>
			"Intent { " + string.Join(" ", new[] { Action == null ? null : "act=" + Action, Categories.Count == 0 ? null : "cat=[" + string.Join(",", Categories) + "]",
				Data == null ? null : "dat=" + Data, Type == null ? null : "typ=" + Type, Flags == 0 ? null : "flg=0x" + ((int)Flags).ToString("x"),
				Component == null ? null : "cmp=" + Component.FlattenToString(), _extras == null ? null : "extras=" + _extras }.Where(s => s != null)) + " }";
	}

	/// <summary>
	/// Only actions are kept, and an action added twice is listed twice; Android's filter also
	/// holds categories, data schemes and types, and does not add an action it already has.
	/// </summary>
	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter() { }
		public IntentFilter(string action) { AddAction(action); }
		public List<string> Actions { get; } = new List<string>();
		public void AddAction(string action) => Actions.Add(action);
		public bool HasAction(string action) => Actions.Contains(action);
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Permission { get; set; }
	}

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		float GetFloat(string key, float defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}

	/// <summary>Preferences kept in &lt;data&gt;/shared_prefs/&lt;name&gt;.xml in Android's own format; one instance per name.</summary>
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> Open = new Dictionary<string, SharedPreferences>();
		readonly string _file;
		readonly Dictionary<string, object> _map = new Dictionary<string, object>();

		internal static SharedPreferences Get(string name)
		{
			var file = Path.Combine(AndroidHost.DataDir("shared_prefs").Path, name + ".xml");
			lock (Open) return Open.TryGetValue(file, out var p) ? p : Open[file] = new SharedPreferences(file);
		}

		SharedPreferences(string file)
		{
			_file = file;
			if (!File.Exists(file)) return;
			// Only string, int, long, float and boolean elements are read; string sets, which
			// Android keeps in this same file, are dropped and then lost at the next commit,
			// because Write rebuilds the whole file from the map.
			foreach (var e in XDocument.Load(file).Root.Elements())
			{
				var key = (string)e.Attribute("name");
				var v = (string)e.Attribute("value");
				switch (e.Name.LocalName)
				{
					case "string": _map[key] = e.Value; break;
					case "int": _map[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "long": _map[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
					case "float": _map[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
					case "boolean": _map[key] = v == "true"; break;
				}
			}
		}

		public bool Contains(string key) { lock (_map) return _map.ContainsKey(key); }
		T Get<T>(string key, T defValue) { lock (_map) return _map.TryGetValue(key, out var v) ? (T)v : defValue; }
		public string GetString(string key, string defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public ISharedPreferencesEditor Edit() => new Editor(this);

		void Write()
		{
			var root = new XElement("map");
			foreach (var kv in _map)
			{
				var name = kv.Value is string ? "string" : kv.Value is int ? "int" : kv.Value is long ? "long" : kv.Value is float ? "float" : "boolean";
				var e = new XElement(name, new XAttribute("name", kv.Key));
				if (kv.Value is string s) e.Value = s;
				else e.Add(new XAttribute("value", kv.Value is bool b ? (b ? "true" : "false") : Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
				root.Add(e);
			}
			new XDocument(new XDeclaration("1.0", "utf-8", "yes"), root).Save(_file);
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _p;
			readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			readonly object _removed = new object();
			bool _clear;
			internal Editor(SharedPreferences p) { _p = p; }
			ISharedPreferencesEditor Put(string key, object value) { _changes[key] = value ?? _removed; return this; }
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);
			public ISharedPreferencesEditor Clear() { _clear = true; return this; }
			/// <summary>
			/// The file is written at once on the calling thread, where Android's apply updates
			/// memory at once and writes to disk in the background.
			/// </summary>
			public void Apply() => Commit();
			public bool Commit()
			{
				lock (_p._map)
				{
					if (_clear) _p._map.Clear();
					foreach (var c in _changes) if (c.Value == _removed) _p._map.Remove(c.Key); else _p._map[c.Key] = c.Value;
					_p.Write();
				}
				// Always true here, since a failed save throws out of Write; Android's commit
				// catches the write failure and returns false.
				return true;
			}
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}
