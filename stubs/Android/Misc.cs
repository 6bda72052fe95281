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
		public int Size() => _map.Count;
		public bool ContainsKey(string key) => _map.ContainsKey(key);
		public ICollection<string> KeySet() => _map.Keys.ToList();
		public void Remove(string key) => _map.Remove(key);
		public void Clear() => _map.Clear();
		public void PutAll(Bundle b) { foreach (var kv in b._map) _map[kv.Key] = kv.Value; }

		public void PutString(string key, string value) => _map[key] = value;
		public void PutStringArray(string key, string[] value) => _map[key] = value;
		public void PutInt(string key, int value) => _map[key] = value;
		public void PutLong(string key, long value) => _map[key] = value;
		public void PutFloat(string key, float value) => _map[key] = value;
		public void PutDouble(string key, double value) => _map[key] = value;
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
		public float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public double GetDouble(string key) => Get(key, 0d);
		public bool GetBoolean(string key) => Get(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
		public Bundle GetBundle(string key) => Get<Bundle>(key, null);
		public Java.Lang.Object GetParcelable(string key) => Get<Java.Lang.Object>(key, null);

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
				case double d: return d;
				case bool b: return b;
				default: return v as Java.Lang.Object;
			}
		}

		public override string ToString() => "Bundle[{" + string.Join(", ", _map.Select(kv => kv.Key + "=" + (kv.Value is string[] a ? "[" + string.Join(", ", a) + "]" : kv.Value))) + "}]";
	}

	public static class Environment
	{
		public const string MediaMounted = "mounted", MediaRemoved = "removed", MediaUnmounted = "unmounted";
		public static string ExternalStorageState => AndroidHost.ExternalStorageState;
		public static Java.IO.File ExternalStorageDirectory => AndroidHost.ExternalDir(null);
		public static bool IsExternalStorageRemovable => false;
	}

	[Flags]
	public enum WakeLockFlags { Partial = 1, ScreenDim = 6, ScreenBright = 10, Full = 26, AcquireCausesWakeup = 0x10000000, OnAfterRelease = 0x20000000 }

	public class PowerManager : Java.Lang.Object
	{
		public static PowerManager FromContext(Context context) => (PowerManager)context.GetSystemService(Context.PowerService);
		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(tag);

		public class WakeLock : Java.Lang.Object
		{
			int _count;
			bool _counted = true;
			internal WakeLock(string tag) { Tag = tag; }
			public string Tag { get; }
			public bool IsHeld { get { lock (this) return _count > 0; } }
			public void SetReferenceCounted(bool value) => _counted = value;
			public void Acquire() { lock (this) _count = _counted ? _count + 1 : 1; }
			public void Release()
			{
				lock (this)
				{
					if (_count == 0 && _counted) throw new Java.Lang.RuntimeException("WakeLock under-locked " + Tag);
					_count = _counted ? _count - 1 : 0;
				}
			}
		}
	}

	public sealed class Looper : Java.Lang.Object
	{
		Looper() { }
		public static Looper MainLooper { get; } = new Looper();
		public static Looper MyLooper() => AndroidHost.IsMainThread ? MainLooper : null;
	}

	/// <summary>Every handler posts to the host's main thread.</summary>
	public class Handler : Java.Lang.Object
	{
		public Handler() { }
		public Handler(Looper looper) { }
		public bool Post(Action action) { AndroidHost.Post(action); return true; }
		public bool Post(Java.Lang.IRunnable r) => Post(r.Run);
		public bool PostDelayed(Action action, long delayMillis) { AndroidHost.PostDelayed(action, delayMillis); return true; }
	}

	public static class SystemClock
	{
		public static long ElapsedRealtime() => System.Environment.TickCount64;
		public static long UptimeMillis() => System.Environment.TickCount64;
	}
}

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density, ScaledDensity, Xdpi, Ydpi;
		public int WidthPixels, HeightPixels;
		public int DensityDpi => (int)(Density * 160);
	}

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit)
			{
				case ComplexUnitType.Dip: return value * metrics.Density;
				case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
				case ComplexUnitType.Pt: return value * metrics.Xdpi / 72;
				case ComplexUnitType.In: return value * metrics.Xdpi;
				case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
				default: return value;
			}
		}
	}

	/// <summary>Writes to System.Diagnostics.Debug, the nearest thing to logcat here.</summary>
	public static class Log
	{
		static int Write(string level, string tag, string msg) { System.Diagnostics.Debug.WriteLine(level + "/" + tag + ": " + msg); return msg?.Length ?? 0; }
		public static int Verbose(string tag, string msg) => Write("V", tag, msg);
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
	/// <summary>An RFC 2396 URI split as Android does: scheme, then authority/path/query for hierarchical URIs.</summary>
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		readonly string _s;
		Uri(string s)
		{
			_s = s;
			var m = Regex.Match(s, @"^([a-zA-Z][a-zA-Z0-9+.\-]*):");
			Scheme = m.Success ? m.Groups[1].Value : null;
			var rest = m.Success ? s.Substring(m.Length) : s;
			var hash = rest.IndexOf('#');
			if (hash >= 0) { EncodedFragment = rest.Substring(hash + 1); rest = rest.Substring(0, hash); }
			EncodedSchemeSpecificPart = rest;
			if (Scheme != null && !rest.StartsWith("/")) return;
			if (rest.StartsWith("//"))
			{
				var end = rest.IndexOfAny(new[] { '/', '?' }, 2);
				EncodedAuthority = end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2);
				rest = end < 0 ? "" : rest.Substring(end);
			}
			var q = rest.IndexOf('?');
			EncodedPath = q < 0 ? rest : rest.Substring(0, q);
			EncodedQuery = q < 0 ? null : rest.Substring(q + 1);
		}

		public static Uri Parse(string uriString) => new Uri(uriString);
		public static Uri FromParts(string scheme, string ssp, string fragment) =>
			new Uri(scheme + ":" + System.Uri.EscapeDataString(ssp ?? "") + (fragment == null ? "" : "#" + System.Uri.EscapeDataString(fragment)));
		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + string.Join("/", file.AbsolutePath.Split('/').Select(System.Uri.EscapeDataString)));

		static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);
		public string Scheme { get; }
		public string EncodedSchemeSpecificPart { get; }
		public string SchemeSpecificPart => Decode(EncodedSchemeSpecificPart);
		public string EncodedAuthority { get; }
		public string Authority => Decode(EncodedAuthority);
		public string Host => EncodedAuthority == null ? null : Regex.Replace(EncodedAuthority, @"^.*@|:\d*$", "");
		public int Port => EncodedAuthority != null && Regex.Match(EncodedAuthority, @":(\d+)$") is var m && m.Success ? int.Parse(m.Groups[1].Value) : -1;
		public string EncodedPath { get; }
		public string Path => Decode(EncodedPath);
		public string EncodedQuery { get; }
		public string Query => Decode(EncodedQuery);
		public string EncodedFragment { get; }
		public string Fragment => Decode(EncodedFragment);
		public bool IsHierarchical => Scheme == null || EncodedSchemeSpecificPart.StartsWith("/");
		public IList<string> PathSegments => (EncodedPath ?? "").Split('/').Where(p => p.Length > 0).Select(Decode).ToList();
		public string LastPathSegment => PathSegments.LastOrDefault();
		public string GetQueryParameter(string key) =>
			EncodedQuery?.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => Decode(p[0]) == key).Select(p => p.Length > 1 ? Decode(p[1].Replace('+', ' ')) : "").FirstOrDefault();
		public override string ToString() => _s;
		public override bool Equals(object o) => o is Uri u && u._s == _s;
		public override int GetHashCode() => _s.GetHashCode();
	}

	public enum ConnectivityType { Mobile = 0, Wifi = 1 }

	public class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo() { }
		public bool IsConnected => true;
		public bool IsConnectedOrConnecting => true;
		public bool IsAvailable => true;
		public ConnectivityType Type => ConnectivityType.Wifi;
		public string TypeName => "WIFI";
	}

	/// <summary>Reports the network as AndroidHost.NetworkConnected says.</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
		public NetworkInfo ActiveNetworkInfo => AndroidHost.NetworkConnected ? new NetworkInfo() : null;
	}
}

namespace Android.Text
{
	public interface IEditable : Java.Lang.ICharSequence { }

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}

	public class SpannableStringBuilder : Java.Lang.Object, IEditable
	{
		readonly string _s;
		public SpannableStringBuilder(string s) { _s = s ?? ""; }
		public int Length() => _s.Length;
		public char CharAt(int index) => _s[index];
		public override string ToString() => _s;
	}
}

namespace Android.Text.Format
{
	[Flags]
	public enum FormatStyleFlags
	{
		ShowTime = 0x1, ShowWeekday = 0x2, ShowYear = 0x4, NoYear = 0x8, ShowDate = 0x10, NoMonthDay = 0x20,
		Utc = 0x2000, AbbrevWeekday = 0x8000, AbbrevMonth = 0x10000, NumericDate = 0x20000, AbbrevAll = 0x80000
	}

	public enum AbbreviationLength { Long = 10, Medium = 20, Short = 30, Shorter = 40, Shortest = 50 }

	public static class DateUtils
	{
		/// <summary>dayOfWeek is Calendar's (1 = Sunday), named in the current culture.</summary>
		public static string GetDayOfWeekString(int dayOfWeek, AbbreviationLength abbrev)
		{
			var f = CultureInfo.CurrentCulture.DateTimeFormat;
			var i = (dayOfWeek - 1) % 7;
			switch (abbrev)
			{
				case AbbreviationLength.Long: return f.DayNames[i];
				case AbbreviationLength.Medium: return f.AbbreviatedDayNames[i];
				case AbbreviationLength.Shortest: return f.AbbreviatedDayNames[i].Substring(0, 1);
				default: return f.ShortestDayNames[i];
			}
		}

		public static string FormatDateRange(Context context, long startMillis, long endMillis, FormatStyleFlags flags)
		{
			string One(long ms)
			{
				var d = DateTimeOffset.FromUnixTimeMilliseconds(ms);
				d = (flags & FormatStyleFlags.Utc) != 0 ? d : d.ToLocalTime();
				bool abbrevMonth = (flags & (FormatStyleFlags.AbbrevMonth | FormatStyleFlags.AbbrevAll)) != 0;
				var parts = new List<string>();
				if ((flags & FormatStyleFlags.ShowWeekday) != 0) parts.Add(d.ToString((flags & (FormatStyleFlags.AbbrevWeekday | FormatStyleFlags.AbbrevAll)) != 0 ? "ddd," : "dddd,"));
				if ((flags & FormatStyleFlags.ShowDate) != 0 || (flags & FormatStyleFlags.ShowTime) == 0)
				{
					var month = abbrev(abbrevMonth);
					var date = (flags & FormatStyleFlags.NoMonthDay) != 0 ? month : month + " d";
					if ((flags & FormatStyleFlags.NoYear) == 0 && ((flags & FormatStyleFlags.ShowYear) != 0 || d.Year != DateTime.Now.Year))
						date += (flags & FormatStyleFlags.NoMonthDay) != 0 ? " yyyy" : ", yyyy";
					parts.Add(d.ToString(date));
				}
				if ((flags & FormatStyleFlags.ShowTime) != 0) parts.Add(d.ToString("t"));
				return string.Join(" ", parts);
			}
			string abbrev(bool a) => a ? "MMM" : "MMMM";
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
		public static class Events
		{
			public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.calendar/events");
		}
	}
}

namespace Android.Locations
{
	/// <summary>A provider is enabled when it is in AndroidHost.EnabledLocationProviders.</summary>
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps", NetworkProvider = "network", PassiveProvider = "passive";
		public static LocationManager FromContext(Context context) => (LocationManager)context.GetSystemService(Context.LocationService);
		public bool IsProviderEnabled(string provider) { lock (AndroidHost.EnabledLocationProviders) return AndroidHost.EnabledLocationProviders.Contains(provider); }
	}
}
