// Stand-in for the smaller framework namespaces the project calls: Android.OS (Bundle, Environment, PowerManager,
// Handler), Android.Util, Android.Net, Android.Text(.Format), Android.Telephony, Android.Provider, Android.Locations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;

namespace Android.OS
{
	public interface IParcelable : Android.Runtime.IJavaObject { }

	public class Bundle : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> _map = new Dictionary<string, object>();
		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) PutAll(b); }

		public bool IsEmpty => _map.Count == 0;
		public bool ContainsKey(string key) => _map.ContainsKey(key);
		public ICollection<string> KeySet() => _map.Keys.ToList();
		public void Remove(string key) => _map.Remove(key);
		public void PutAll(Bundle b) { foreach (var kv in b._map) _map[kv.Key] = kv.Value; }
		public void PutString(string key, string value) => _map[key] = value;
		public void PutStringArray(string key, string[] value) => _map[key] = value;
		public void PutInt(string key, int value) => _map[key] = value;
		public void PutLong(string key, long value) => _map[key] = value;
		public void PutFloat(string key, float value) => _map[key] = value;
		public void PutBoolean(string key, bool value) => _map[key] = value;
		public void PutParcelable(string key, IParcelable value) => _map[key] = value;
		public void PutBundle(string key, Bundle value) => _map[key] = value;

		T Get<T>(string key, T defValue) => _map.TryGetValue(key, out var v) && v is T t ? t : defValue;
		public string GetString(string key) => Get<string>(key, null);
		public string GetString(string key, string defaultValue) => Get<string>(key, null) ?? defaultValue;
		public string[] GetStringArray(string key) => Get<string[]>(key, null);
		public int GetInt(string key) => Get(key, 0);
		public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public long GetLong(string key) => Get(key, 0L);
		public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
		public float GetFloat(string key) => Get(key, 0f);
		public bool GetBoolean(string key) => Get(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
		public Bundle GetBundle(string key) => Get<Bundle>(key, null);

		/// <summary>The value wrapped as a Java object (Java.Lang.String, Integer, Long, Float, Boolean…).</summary>
		public Java.Lang.Object Get(string key)
		{
			if (!_map.TryGetValue(key, out var v)) return null;
			switch (v)
			{
				case string s: return s;
				case int i: return i;
				case long l: return l;
				case float f: return f;
				case bool b: return b;
				default: return v as Java.Lang.Object;
			}
		}

		public override string ToString() => "Bundle[{" + string.Join(", ", _map.Select(kv => kv.Key + "=" + (kv.Value is string[] a ? "[" + string.Join(", ", a) + "]" : kv.Value))) + "}]";
	}

	public static class Environment
	{
		public const string MediaMounted = "mounted";
		public static string ExternalStorageState => AndroidHost.ExternalStorageState;
		public static Java.IO.File ExternalStorageDirectory => AndroidHost.ExternalDir(null);
		/// <summary>
		/// Always false in this stub, whereas Android reports whether the primary external storage
		/// volume is removable.
		/// </summary>
		public static bool IsExternalStorageRemovable => false;
	}

	[Flags] public enum WakeLockFlags { Partial = 1, Full = 26, AcquireCausesWakeup = 0x10000000 }

	public class PowerManager : Java.Lang.Object
	{
		public static PowerManager FromContext(Context context) => (PowerManager)context.GetSystemService(Context.PowerService);
		/// <summary>
		/// The level and flags are ignored here, and holding the lock keeps nothing awake; Android
		/// applies both and keeps the CPU or screen on while the lock is held.
		/// </summary>
		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(tag);

		/// <summary>Reference counted: each Acquire needs a Release, and one Release too many throws, as in Android.</summary>
		public class WakeLock : Java.Lang.Object
		{
			readonly string _tag;
			int _count;
			internal WakeLock(string tag) { _tag = tag; }
			public bool IsHeld { get { lock (this) return _count > 0; } }
			public void Acquire() { lock (this) _count++; }
			public void Release() { lock (this) { if (_count == 0) throw new Java.Lang.RuntimeException("WakeLock under-locked " + _tag); _count--; } }
		}
	}

	public sealed class Looper : Java.Lang.Object { Looper() { } public static Looper MainLooper { get; } = new Looper(); }

	/// <summary>Every handler posts to the host's main thread.</summary>
	public class Handler : Java.Lang.Object
	{
		public Handler() { }
		public Handler(Looper looper) { }
		/// <summary>
		/// Always returns true in this stub; Android returns false when the message cannot be
		/// queued, as when the looper is quitting.
		/// </summary>
		public bool Post(Action action) { AndroidHost.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { AndroidHost.PostDelayed(action, delayMillis); return true; }
	}

	public static class SystemClock { public static long ElapsedRealtime() => System.Environment.TickCount64; }
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density, ScaledDensity;
		public int WidthPixels, HeightPixels;
	}

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
			unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
	}

	/// <summary>Writes to System.Diagnostics.Debug, the nearest thing to logcat here.</summary>
	public static class Log
	{
		static int Write(string level, string tag, string msg) { System.Diagnostics.Debug.WriteLine(level + "/" + tag + ": " + msg); return msg?.Length ?? 0; }
		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Info(string tag, string msg) => Write("I", tag, msg);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
	}

	public static class Patterns
	{
		/// <summary>http/https/rtsp (or no scheme), optional user info, a domain name, IPv4 address or localhost,
		/// optional port, then any path, query or fragment.</summary>
		public static Java.Util.Regex.Pattern WebUrl { get; } = Java.Util.Regex.Pattern.Compile(
			@"(?:(?:[Hh][Tt][Tt][Pp][Ss]?|[Rr][Tt][Ss][Pp])://)?(?:[^\s:@/]+(?::[^\s@/]*)?@)?" +
			@"(?:(?:[a-zA-Z0-9](?:[a-zA-Z0-9\-]{0,61}[a-zA-Z0-9])?\.)+[a-zA-Z]{2,63}|\d{1,3}(?:\.\d{1,3}){3}|localhost)" +
			@"(?::\d{1,5})?(?:[/?#]\S*)?");
	}
}

namespace Android.Net
{
	/// <summary>A URI split as Android does: scheme, then authority, path and query when hierarchical
	/// ("mailto:x" has no path).</summary>
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string _s;
		Uri(string s)
		{
			_s = s;
			var m = Regex.Match(s, @"^([a-zA-Z][a-zA-Z0-9+.\-]*):");
			Scheme = m.Success ? m.Groups[1].Value : null;
			var rest = Regex.Replace(m.Success ? s.Substring(m.Length) : s, "#.*$", "");
			if (Scheme != null && !rest.StartsWith("/")) return;
			var a = Regex.Match(rest, @"^//([^/?]*)");
			if (a.Success) { Host = Regex.Replace(a.Groups[1].Value, @"^.*@|:\d*$", ""); rest = rest.Substring(a.Length); }
			Path = System.Uri.UnescapeDataString(rest.Split('?')[0]);
		}

		public static Uri Parse(string uriString) => new Uri(uriString);
		public static Uri FromParts(string scheme, string ssp, string fragment) =>
			new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp ?? "") + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));
		public string Scheme { get; }
		public string Host { get; }
		public string Path { get; }
		public string LastPathSegment => Path?.Split('/').LastOrDefault(p => p.Length > 0);
		public override string ToString() => _s;
		public override bool Equals(object o) => o is Uri u && u._s == _s;
		public override int GetHashCode() => _s.GetHashCode();
	}

	/// <summary>
	/// Both properties are fixed at true in this stub, while Android reports the network's actual
	/// state.
	/// </summary>
	public class NetworkInfo : Java.Lang.Object { internal NetworkInfo() { } public bool IsConnected => true; public bool IsConnectedOrConnecting => true; }

	/// <summary>Reports the network as AndroidHost.NetworkConnected says.</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
		public NetworkInfo ActiveNetworkInfo => AndroidHost.NetworkConnected ? new NetworkInfo() : null;
	}
}

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}
}

namespace Android.Text.Format
{
	[Flags] public enum FormatStyleFlags { ShowTime = 0x1, ShowWeekday = 0x2, ShowYear = 0x4, ShowDate = 0x10, NoMonthDay = 0x20, AbbrevMonth = 0x10000 }
	public enum AbbreviationLength { Long = 10, Medium = 20, Short = 30, Shorter = 40, Shortest = 50 }

	public static class DateUtils
	{
		/// <summary>dayOfWeek is Calendar's (1 = Sunday), named in the current culture.</summary>
		public static string GetDayOfWeekString(int dayOfWeek, AbbreviationLength abbrev)
		{
			var f = CultureInfo.CurrentCulture.DateTimeFormat;
			var i = (dayOfWeek - 1) % 7;
			return abbrev == AbbreviationLength.Long ? f.DayNames[i] : abbrev == AbbreviationLength.Medium ? f.AbbreviatedDayNames[i]
				: abbrev == AbbreviationLength.Shortest ? f.AbbreviatedDayNames[i].Substring(0, 1) : f.ShortestDayNames[i];
		}

		/// <summary>Weekday, date (month and day, or the month alone with NoMonthDay), year and time, as the flags ask.</summary>
		public static string FormatDateRange(Context context, long startMillis, long endMillis, FormatStyleFlags flags)
		{
			string One(long ms)
			{
				var d = DateTimeOffset.FromUnixTimeMilliseconds(ms).ToLocalTime();
				var month = (flags & FormatStyleFlags.AbbrevMonth) != 0 ? "MMM" : "MMMM";
				var format = (flags & FormatStyleFlags.ShowWeekday) != 0 ? "dddd, " : "";
				format += (flags & FormatStyleFlags.NoMonthDay) != 0 ? month : month + " d";
				if ((flags & FormatStyleFlags.ShowYear) != 0 || d.Year != DateTime.Now.Year) format += (flags & FormatStyleFlags.NoMonthDay) != 0 ? " yyyy" : ", yyyy";
				if ((flags & FormatStyleFlags.ShowTime) != 0) format += " t";
				return d.ToString(format);
			}
			var start = One(startMillis);
			var end = One(endMillis);
			return start == end ? start : start + " – " + end;
		}
	}
}

namespace Android.Telephony
{
	public static class PhoneNumberUtils
	{
		/// <summary>
		/// A fixed list in this stub; Android checks the emergency numbers configured for the
		/// device, SIM and network, so results can differ from it.
		/// </summary>
		static readonly string[] EmergencyNumbers = { "112", "911", "000", "08", "110", "118", "119", "999" };
		/// <summary>An optional '+', then only digits, dots and dashes.</summary>
		public static bool IsGlobalPhoneNumber(string phoneNumber) => !string.IsNullOrEmpty(phoneNumber) && Regex.IsMatch(phoneNumber, @"^\+?[0-9.\-]+$");
		public static bool IsEmergencyNumber(string number) => number != null && EmergencyNumbers.Contains(Regex.Replace(number, @"[\s.\-()]", ""));
	}
}

namespace Android.Provider
{
	public static class CalendarContract
	{
		public static class Events { public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/events"); }
	}
}

namespace Android.Locations
{
	/// <summary>A provider is enabled when it is in AndroidHost.EnabledLocationProviders.</summary>
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps", NetworkProvider = "network";
		public static LocationManager FromContext(Context context) => (LocationManager)context.GetSystemService(Context.LocationService);
		public bool IsProviderEnabled(string provider) { lock (AndroidHost.EnabledLocationProviders) return AndroidHost.EnabledLocationProviders.Contains(provider); }
	}
}
