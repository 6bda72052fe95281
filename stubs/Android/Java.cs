// Stand-in for the Java part of Xamarin.Android (Mono.Android): Java.Lang, Java.Util (+ .Regex, .Concurrent),
// Java.IO and Java.Net, built over the .NET base library.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Android.Runtime;
using SIO = System.IO;

namespace Java.Lang
{
	public class Object : IJavaObject
	{
		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
		public IntPtr Handle { get; }
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }
		internal virtual object Raw => this;

		public static implicit operator Object(string v) => v == null ? null : new String(v);
		public static implicit operator Object(int v) => new Integer(v);
		public static implicit operator Object(long v) => new Long(v);
		public static implicit operator Object(float v) => new Float(v);
		public static implicit operator Object(double v) => new Double(v);
		public static implicit operator Object(bool v) => new Boolean(v);
		public static explicit operator int(Object o) => Convert.ToInt32(o.Raw, CultureInfo.InvariantCulture);
		public static explicit operator long(Object o) => Convert.ToInt64(o.Raw, CultureInfo.InvariantCulture);
		public static explicit operator float(Object o) => Convert.ToSingle(o.Raw, CultureInfo.InvariantCulture);
		public static explicit operator double(Object o) => Convert.ToDouble(o.Raw, CultureInfo.InvariantCulture);
		public static explicit operator bool(Object o) => Convert.ToBoolean(o.Raw, CultureInfo.InvariantCulture);
		public static explicit operator string(Object o) => o?.ToString();
	}

	public interface ICharSequence : IJavaObject { int Length(); string ToString(); }
	public interface IRunnable : IJavaObject { void Run(); }

	/// <summary>A boxed value (Java.Lang.String, Integer, Long…) that prints and compares as its value.</summary>
	public abstract class Boxed : Object
	{
		internal object V;
		internal override object Raw => V;
		/// <summary>
		/// Floating values print as .NET prints them, so 1.0 gives "1" where Java gives "1.0".
		/// </summary>
		public override string ToString() => V is bool b ? (b ? "true" : "false") : Convert.ToString(V, CultureInfo.InvariantCulture);
		public override bool Equals(object o) => o is Boxed x && x.GetType() == GetType() && Equals(x.V, V);
		public override int GetHashCode() => V.GetHashCode();
	}
	public sealed class String : Boxed, ICharSequence { public String(string v) { V = v ?? ""; } public int Length() => ((string)V).Length; }
	public sealed class Integer : Boxed { public Integer(int v) { V = v; } public static string ToString(int i) => i.ToString(CultureInfo.InvariantCulture); }
	public sealed class Long : Boxed { public Long(long v) { V = v; } }
	public sealed class Float : Boxed { public Float(float v) { V = v; } }
	public sealed class Double : Boxed { public Double(double v) { V = v; } }
	public sealed class Boolean : Boxed { public Boolean(bool v) { V = v; } }

	public class StringBuilder : Object
	{
		readonly System.Text.StringBuilder _b = new System.Text.StringBuilder();
		public StringBuilder Append(string s) { _b.Append(s ?? "null"); return this; }
		public override string ToString() => _b.ToString();
	}

	public class Runnable : Object, IRunnable
	{
		readonly Action _action;
		public Runnable(Action action) { _action = action; }
		public virtual void Run() => _action?.Invoke();
	}

	public static class Math
	{
		public static int Round(float f) => (int)System.Math.Floor(f + 0.5f);
		public static long Round(double d) => (long)System.Math.Floor(d + 0.5d);
	}

	public static class JavaSystem { public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

	public class Throwable : System.Exception { public Throwable() { } public Throwable(string message) : base(message) { } }
	public class Exception : Throwable { public Exception() { } public Exception(string message) : base(message) { } }
	public class RuntimeException : Exception { public RuntimeException(string message) : base(message) { } }
	public class IllegalArgumentException : RuntimeException { public IllegalArgumentException(string message) : base(message) { } }
	public class IllegalStateException : RuntimeException { public IllegalStateException(string message) : base(message) { } }
}

namespace Java.Util
{
	public enum CalendarField { Era = 0, Year = 1, Month = 2, WeekOfYear = 3, Date = 5, DayOfMonth = 5, DayOfYear = 6, DayOfWeek = 7, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14 }

	public class Locale : Java.Lang.Object
	{
		public static Locale Default => new Locale();
		public override string ToString() => CultureInfo.CurrentCulture.Name.Replace('-', '_');
	}

	public class TimeZone : Java.Lang.Object
	{
		internal readonly TimeZoneInfo Info = TimeZoneInfo.Local;
		public static TimeZone Default => new TimeZone();
		public int GetOffset(long date) => (int)Info.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds;
	}

	public class Date : Java.Lang.Object
	{
		public Date(long time) { Time = time; }
		public long Time { get; set; }
		/// <summary>
		/// The zone always prints as a GMT offset, whereas Java prints the zone's short name when
		/// it has one.
		/// </summary>
		public override string ToString() { var d = DateTimeOffset.FromUnixTimeMilliseconds(Time).ToLocalTime(); return d.ToString("ddd MMM dd HH:mm:ss 'GMT'zzz yyyy", CultureInfo.InvariantCulture); }
	}

	/// <summary>A Gregorian calendar over an instant (milliseconds since the epoch) read in the default time zone.
	/// Set is lenient, as in Java: out-of-range values roll into the next fields.</summary>
	public class Calendar : Java.Lang.Object
	{
		public const int Sunday = 1, Monday = 2, Tuesday = 3, Wednesday = 4, Thursday = 5, Friday = 6, Saturday = 7;
		protected Calendar() { }
		public static Calendar Instance => new Calendar();
		/// <summary>
		/// The locale is ignored and FirstDayOfWeek stays Sunday. Java takes the first day of the
		/// week from the locale, which is Monday for many.
		/// </summary>
		public static Calendar GetInstance(Locale locale) => new Calendar();
		public long TimeInMillis { get; set; } = Java.Lang.JavaSystem.CurrentTimeMillis();
		public Date Time => new Date(TimeInMillis);
		public TimeZone TimeZone { get; } = TimeZone.Default;
		public int FirstDayOfWeek { get; set; } = Sunday;
		public Java.Lang.Object Clone() => (Calendar)MemberwiseClone();

		DateTime Local
		{
			get => TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(TimeInMillis), TimeZone.Info).DateTime;
			set
			{
				var d = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				if (TimeZone.Info.IsInvalidTime(d)) d = d.AddHours(1);
				TimeInMillis = new DateTimeOffset(TimeZoneInfo.ConvertTimeToUtc(d, TimeZone.Info)).ToUnixTimeMilliseconds();
			}
		}
		int DayInWeek(DateTime d) => ((int)d.DayOfWeek + 1 - FirstDayOfWeek + 7) % 7;
		/// <summary>
		/// The week holding 1 January is week 1, and the count never wraps. A late-December day
		/// whose week reaches into the next January gets a number past 52 here, where Java, with
		/// one minimal day in the first week, gives 1.
		/// </summary>
		int WeekOfYear(DateTime d) => (d.DayOfYear - 1 + DayInWeek(new DateTime(d.Year, 1, 1))) / 7 + 1;

		public int Get(CalendarField field)
		{
			var d = Local;
			switch (field)
			{
				case CalendarField.Era: return 1;
				case CalendarField.Year: return d.Year;
				case CalendarField.Month: return d.Month - 1;
				case CalendarField.WeekOfYear: return WeekOfYear(d);
				case CalendarField.Date: return d.Day;
				case CalendarField.DayOfYear: return d.DayOfYear;
				case CalendarField.DayOfWeek: return (int)d.DayOfWeek + 1;
				case CalendarField.HourOfDay: return d.Hour;
				case CalendarField.Minute: return d.Minute;
				case CalendarField.Second: return d.Second;
				default: return d.Millisecond;
			}
		}

		public void Set(CalendarField field, int value)
		{
			var d = Local;
			int y = d.Year, mo = d.Month - 1, day = d.Day, h = d.Hour, mi = d.Minute, s = d.Second, ms = d.Millisecond;
			switch (field)
			{
				case CalendarField.Year: y = value; break;
				case CalendarField.Month: mo = value; break;
				case CalendarField.Date: day = value; break;
				case CalendarField.DayOfYear: Local = new DateTime(y, 1, 1).AddDays(value - 1) + d.TimeOfDay; return;
				case CalendarField.DayOfWeek: Local = d.AddDays(((value - FirstDayOfWeek + 7) % 7) - DayInWeek(d)); return;
				case CalendarField.WeekOfYear: Local = d.AddDays(7 * (value - WeekOfYear(d))); return;
				case CalendarField.HourOfDay: h = value; break;
				case CalendarField.Minute: mi = value; break;
				case CalendarField.Second: s = value; break;
				case CalendarField.Millisecond: ms = value; break;
				default: return;
			}
			Local = new DateTime(1, 1, 1).AddYears(y - 1).AddMonths(mo).AddDays(day - 1).AddHours(h).AddMinutes(mi).AddSeconds(s).AddMilliseconds(ms);
		}

		public void Add(CalendarField field, int amount)
		{
			switch (field)
			{
				case CalendarField.Year: Local = Local.AddYears(amount); break;
				case CalendarField.Month: Local = Local.AddMonths(amount); break;
				case CalendarField.WeekOfYear: Local = Local.AddDays(7.0 * amount); break;
				case CalendarField.Date: case CalendarField.DayOfYear: case CalendarField.DayOfWeek: Local = Local.AddDays(amount); break;
				case CalendarField.HourOfDay: TimeInMillis += amount * 3600000L; break;
				case CalendarField.Minute: TimeInMillis += amount * 60000L; break;
				case CalendarField.Second: TimeInMillis += amount * 1000L; break;
				case CalendarField.Millisecond: TimeInMillis += amount; break;
			}
		}

		public void Clear() => Local = new DateTime(1970, 1, 1);
	}
}

namespace Java.Util.Regex
{
	public sealed class Pattern : Java.Lang.Object
	{
		readonly string _regex;
		Pattern(string regex) { _regex = regex; }
		/// <summary>
		/// The pattern is stored without checking, so a bad pattern fails only in Matches, with
		/// .NET's ArgumentException rather than Java's PatternSyntaxException at Compile. The text
		/// is also read with .NET regex syntax.
		/// </summary>
		public static Pattern Compile(string regex) => new Pattern(regex);
		public Matcher Matcher(string input) => new Matcher(_regex, input);
		public override string ToString() => _regex;
	}

	public sealed class Matcher : Java.Lang.Object
	{
		readonly string _regex, _input;
		internal Matcher(string regex, string input) { _regex = regex; _input = input; }
		/// <summary>Whether the whole input matches.</summary>
		public bool Matches() => System.Text.RegularExpressions.Regex.IsMatch(_input, @"\A(?:" + _regex + @")\z");
	}
}

namespace Java.Util.Concurrent
{
	public class TimeUnit : Java.Lang.Object
	{
		readonly long _ms;
		TimeUnit(long ms) { _ms = ms; }
		public static TimeUnit Milliseconds { get; } = new TimeUnit(1);
		public static TimeUnit Seconds { get; } = new TimeUnit(1000);
		public long ToMillis(long duration) => duration * _ms;
	}

	public interface IScheduledFuture : IJavaObject { bool Cancel(bool mayInterruptIfRunning); bool IsCancelled { get; } }

	public class ScheduledThreadPoolExecutor : Java.Lang.Object
	{
		/// <summary>
		/// The pool size is ignored; each scheduled task gets its own timer.
		/// </summary>
		public ScheduledThreadPoolExecutor(int corePoolSize) { }

		/// <summary>Runs on timer threads; a run that throws stops later runs, as in Java.</summary>
		public IScheduledFuture ScheduleAtFixedRate(Java.Lang.IRunnable command, long initialDelay, long period, TimeUnit unit)
		{
			// Nothing stops scheduling after Shutdown here. Java rejects new tasks on a shut-down
			// executor with RejectedExecutionException.
			var f = new Future();
			// A System.Threading.Timer fires even while an earlier run is still going, so slow
			// runs can overlap, which Java's fixed-rate scheduling never allows. A throwing run
			// also marks the future cancelled, whereas Java leaves IsCancelled false.
			f.Timer = new Timer(_ => { try { command.Run(); } catch (System.Exception) { f.Cancel(false); } }, null, unit.ToMillis(initialDelay), unit.ToMillis(period));
			lock (_futures) _futures.Add(f);
			return f;
		}

		readonly System.Collections.Generic.List<Future> _futures = new System.Collections.Generic.List<Future>();
		/// <summary>Its periodic tasks stop, as in Java.</summary>
		public void Shutdown() { lock (_futures) foreach (var f in _futures) f.Cancel(false); }

		class Future : Java.Lang.Object, IScheduledFuture
		{
			internal Timer Timer;
			public bool IsCancelled { get; private set; }
			public bool Cancel(bool mayInterruptIfRunning) { if (IsCancelled) return false; IsCancelled = true; Timer.Dispose(); return true; }
		}
	}
}

namespace Java.IO
{
	public class IOException : Java.Lang.Exception { public IOException(string message) : base(message) { } }
	public class FileNotFoundException : IOException { public FileNotFoundException(string message) : base(message) { } }

	public class File : Java.Lang.Object
	{
		public const string Separator = "/";
		public File(string path) { Path = path; }
		public File(string parent, string child) : this(SIO.Path.Combine(parent, child)) { }
		public string Path { get; }
		public string AbsolutePath => SIO.Path.GetFullPath(Path);
		public bool Exists() => SIO.File.Exists(Path) || SIO.Directory.Exists(Path);
		public File[] ListFiles() => SIO.Directory.Exists(Path) ? SIO.Directory.GetFileSystemEntries(Path).Select(p => new File(p)).ToArray() : null;
		/// <summary>
		/// Directory.CreateDirectory throws when it cannot create the path, where Java's mkdirs
		/// returns false.
		/// </summary>
		public bool Mkdirs() { if (Exists()) return false; SIO.Directory.CreateDirectory(Path); return true; }

		/// <summary>As in Java, a directory is deleted only when empty.</summary>
		public bool Delete()
		{
			try
			{
				if (SIO.File.Exists(Path)) { SIO.File.Delete(Path); return true; }
				if (SIO.Directory.Exists(Path) && !SIO.Directory.EnumerateFileSystemEntries(Path).Any()) { SIO.Directory.Delete(Path); return true; }
			}
			catch (System.Exception) { }
			return false;
		}

		public bool SetReadable(bool readable, bool ownerOnly)
		{
			if (!Exists() || OperatingSystem.IsWindows()) return false;
			var bits = ownerOnly ? SIO.UnixFileMode.UserRead : SIO.UnixFileMode.UserRead | SIO.UnixFileMode.GroupRead | SIO.UnixFileMode.OtherRead;
			var mode = SIO.File.GetUnixFileMode(Path);
			SIO.File.SetUnixFileMode(Path, readable ? mode | bits : mode & ~bits);
			return true;
		}

		public override string ToString() => Path;
	}

	/// <summary>Java streams over .NET ones; Read gives -1 at the end.</summary>
	public class BufferedInputStream : Java.Lang.Object
	{
		readonly SIO.Stream _s;
		public BufferedInputStream(SIO.Stream stream) { _s = new SIO.BufferedStream(stream); }
		public int Read(byte[] buffer) { int n = _s.Read(buffer, 0, buffer.Length); return n == 0 && buffer.Length > 0 ? -1 : n; }
		public void Close() => _s.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Close(); }
	}

	public abstract class OutputStream : Java.Lang.Object
	{
		protected SIO.Stream Stream;
		public void Write(byte[] buffer) => Stream.Write(buffer, 0, buffer.Length);
		public void Write(byte[] buffer, int offset, int count) => Stream.Write(buffer, offset, count);
		public void Flush() => Stream.Flush();
		public void Close() => Stream.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Close(); }
	}

	public class FileOutputStream : OutputStream
	{
		public FileOutputStream(File file) : this(file.Path) { }
		public FileOutputStream(string path)
		{
			try { Stream = new SIO.FileStream(path, SIO.FileMode.Create, SIO.FileAccess.Write); }
			catch (System.Exception e) when (e is SIO.IOException || e is UnauthorizedAccessException) { throw new FileNotFoundException(path + ": " + e.Message); }
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		public ByteArrayOutputStream() { Stream = new SIO.MemoryStream(); }
		public byte[] ToByteArray() => ((SIO.MemoryStream)Stream).ToArray();
	}

	public abstract class Reader : Java.Lang.Object
	{
		internal SIO.TextReader Text;
		public void Close() => Text.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Close(); }
	}
	/// <summary>
	/// An unknown charset name throws .NET's ArgumentException here rather than Java's
	/// UnsupportedEncodingException.
	/// </summary>
	public class InputStreamReader : Reader { public InputStreamReader(SIO.Stream stream, string charsetName) { Text = new SIO.StreamReader(stream, System.Text.Encoding.GetEncoding(charsetName)); } }
	public class BufferedReader : Reader { public BufferedReader(Reader reader) { Text = reader.Text; } public string ReadLine() => Text.ReadLine(); }
}

namespace Java.Net
{
	public class UnknownHostException : Java.IO.IOException { public UnknownHostException(string message) : base(message) { } }

	public class InetAddress : Java.Lang.Object
	{
		readonly System.Net.IPAddress _address;
		InetAddress(System.Net.IPAddress address) { _address = address; }
		public string HostAddress => _address.ToString();
		public byte[] GetAddress() => _address.GetAddressBytes();

		/// <summary>Looks in AndroidHost.HostAddresses (the device's hosts file) first, then asks DNS.</summary>
		public static InetAddress GetByName(string host)
		{
			if (System.Net.IPAddress.TryParse(host, out var ip)) return new InetAddress(ip);
			if (Android.App.AndroidHost.HostAddresses.TryGetValue(host, out var mapped)) return new InetAddress(System.Net.IPAddress.Parse(mapped));
			try
			{
				var all = System.Net.Dns.GetHostAddresses(host);
				var found = all.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? all.FirstOrDefault();
				if (found != null) return new InetAddress(found);
			}
			catch (System.Exception) { }
			throw new UnknownHostException("Unable to resolve host \"" + host + "\"");
		}
	}
}
