// Stand-in for the Java part of Xamarin.Android (Mono.Android): Java.Lang, Java.Util (+ .Regex, .Concurrent),
// Java.IO and Java.Net, built over the .NET base library.
using System;
using System.Collections.Generic;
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
		public IntPtr Handle { get; private set; }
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

	public interface ICharSequence : IJavaObject
	{
		int Length();
		char CharAt(int index);
		string ToString();
	}

	public interface IRunnable : IJavaObject { void Run(); }

	public sealed class String : Object, ICharSequence
	{
		readonly string _v;
		public String(string v) { _v = v ?? ""; }
		internal override object Raw => _v;
		public int Length() => _v.Length;
		public char CharAt(int index) => _v[index];
		public override string ToString() => _v;
		public override bool Equals(object o) => o is String s && s._v == _v;
		public override int GetHashCode() => _v.GetHashCode();
	}

	public abstract class Number : Object
	{
		internal object V;
		internal override object Raw => V;
		public int IntValue() => (int)this;
		public long LongValue() => (long)this;
		public float FloatValue() => (float)this;
		public double DoubleValue() => (double)this;
		public override string ToString() => Convert.ToString(V, CultureInfo.InvariantCulture);
		public override bool Equals(object o) => o is Number n && n.GetType() == GetType() && Equals(n.V, V);
		public override int GetHashCode() => V.GetHashCode();
	}

	public sealed class Integer : Number
	{
		public Integer(int v) { V = v; }
		public static string ToString(int i) => i.ToString(CultureInfo.InvariantCulture);
	}
	public sealed class Long : Number { public Long(long v) { V = v; } }
	public sealed class Float : Number { public Float(float v) { V = v; } }
	public sealed class Double : Number { public Double(double v) { V = v; } }
	public sealed class Boolean : Object
	{
		readonly bool _v;
		public Boolean(bool v) { _v = v; }
		internal override object Raw => _v;
		public bool BooleanValue() => _v;
		public override string ToString() => _v ? "true" : "false";
		public override bool Equals(object o) => o is Boolean b && b._v == _v;
		public override int GetHashCode() => _v.GetHashCode();
	}

	public class StringBuilder : Object, ICharSequence
	{
		readonly System.Text.StringBuilder _b = new System.Text.StringBuilder();
		public StringBuilder Append(string s) { _b.Append(s ?? "null"); return this; }
		public StringBuilder Append(object o) { _b.Append(o?.ToString() ?? "null"); return this; }
		public int Length() => _b.Length;
		public char CharAt(int index) => _b[index];
		public override string ToString() => _b.ToString();
	}

	public class Runnable : Object, IRunnable
	{
		readonly Action _action;
		public Runnable() { }
		public Runnable(Action action) { _action = action; }
		public virtual void Run() => _action?.Invoke();
	}

	public static class Math
	{
		public static int Round(float f) => (int)System.Math.Floor(f + 0.5f);
		public static long Round(double d) => (long)System.Math.Floor(d + 0.5d);
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000L / System.Diagnostics.Stopwatch.Frequency);
	}

	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public Throwable(string message, System.Exception cause) : base(message, cause) { }
		public Throwable(IntPtr handle, JniHandleOwnership transfer) { }
	}
	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
		public Exception(string message, System.Exception cause) : base(message, cause) { }
	}
	public class RuntimeException : Exception { public RuntimeException() { } public RuntimeException(string message) : base(message) { } }
	public class IllegalArgumentException : RuntimeException { public IllegalArgumentException() { } public IllegalArgumentException(string message) : base(message) { } }
	public class IllegalStateException : RuntimeException { public IllegalStateException() { } public IllegalStateException(string message) : base(message) { } }
}

namespace Java.Util
{
	using Java.Lang;

	public enum CalendarField
	{
		Era = 0, Year = 1, Month = 2, WeekOfYear = 3, WeekOfMonth = 4, Date = 5, DayOfMonth = 5, DayOfYear = 6,
		DayOfWeek = 7, DayOfWeekInMonth = 8, AmPm = 9, Hour = 10, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14,
		ZoneOffset = 15, DstOffset = 16
	}

	public class Locale : Java.Lang.Object
	{
		internal readonly CultureInfo Culture;
		Locale(CultureInfo c) { Culture = c; }
		public Locale(string language, string country) : this(CultureInfo.GetCultureInfo(language + "-" + country)) { }
		public static Locale Default => new Locale(CultureInfo.CurrentCulture);
		public static Locale Us => new Locale(CultureInfo.GetCultureInfo("en-US"));
		public override string ToString() => Culture.Name.Replace('-', '_');
	}

	public class TimeZone : Java.Lang.Object
	{
		internal readonly TimeZoneInfo Info;
		TimeZone(TimeZoneInfo info) { Info = info; }
		public static TimeZone Default => new TimeZone(TimeZoneInfo.Local);
		public static TimeZone GetTimeZone(string id) => new TimeZone(id == "UTC" || id == "GMT" ? TimeZoneInfo.Utc : TimeZoneInfo.FindSystemTimeZoneById(id));
		public string ID => Info.Id;
		public int RawOffset => (int)Info.BaseUtcOffset.TotalMilliseconds;
		public int GetOffset(long date) => (int)Info.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds;
	}

	public class Date : Java.Lang.Object
	{
		public Date() : this(JavaSystem.CurrentTimeMillis()) { }
		public Date(long time) { Time = time; }
		public long Time { get; set; }
		public override string ToString()
		{
			var d = DateTimeOffset.FromUnixTimeMilliseconds(Time).ToLocalTime();
			return d.ToString("ddd MMM dd HH:mm:ss", CultureInfo.InvariantCulture) + " GMT" + d.ToString("zzz", CultureInfo.InvariantCulture) + " " + d.Year;
		}
	}

	/// <summary>A Gregorian calendar over an instant (milliseconds since the epoch) read in a time zone.</summary>
	public class Calendar : Java.Lang.Object
	{
		public const int Sunday = 1, Monday = 2, Tuesday = 3, Wednesday = 4, Thursday = 5, Friday = 6, Saturday = 7;
		long _ms = JavaSystem.CurrentTimeMillis();
		protected Calendar() { }
		public static Calendar Instance => new Calendar();
		public static Calendar GetInstance(Locale locale) => new Calendar();
		public static Calendar GetInstance(TimeZone zone) => new Calendar { TimeZone = zone };
		public long TimeInMillis { get => _ms; set => _ms = value; }
		public Date Time { get => new Date(_ms); set => _ms = value.Time; }
		public TimeZone TimeZone { get; set; } = TimeZone.Default;
		public int FirstDayOfWeek { get; set; } = Sunday;
		public int MinimalDaysInFirstWeek { get; set; } = 1;
		public Java.Lang.Object Clone() => (Calendar)MemberwiseClone();

		DateTime Local
		{
			get => TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(_ms), TimeZone.Info).DateTime;
			set
			{
				var d = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				if (TimeZone.Info.IsInvalidTime(d)) d = d.AddHours(1);
				_ms = new DateTimeOffset(TimeZoneInfo.ConvertTimeToUtc(d, TimeZone.Info)).ToUnixTimeMilliseconds();
			}
		}

		int DayInWeek(DateTime d) => ((int)d.DayOfWeek + 1 - FirstDayOfWeek + 7) % 7;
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
				case CalendarField.WeekOfMonth: return (d.Day - 1 + DayInWeek(new DateTime(d.Year, d.Month, 1))) / 7 + 1;
				case CalendarField.Date: return d.Day;
				case CalendarField.DayOfYear: return d.DayOfYear;
				case CalendarField.DayOfWeek: return (int)d.DayOfWeek + 1;
				case CalendarField.DayOfWeekInMonth: return (d.Day - 1) / 7 + 1;
				case CalendarField.AmPm: return d.Hour / 12;
				case CalendarField.Hour: return d.Hour % 12;
				case CalendarField.HourOfDay: return d.Hour;
				case CalendarField.Minute: return d.Minute;
				case CalendarField.Second: return d.Second;
				case CalendarField.Millisecond: return d.Millisecond;
				case CalendarField.ZoneOffset: return TimeZone.RawOffset;
				default: return TimeZone.GetOffset(_ms) - TimeZone.RawOffset;
			}
		}

		/// <summary>Lenient, as in Java: out-of-range values roll into the neighbouring fields.</summary>
		public void Set(CalendarField field, int value)
		{
			var d = Local;
			int y = d.Year, mo = d.Month - 1, day = d.Day;
			var time = d.TimeOfDay;
			switch (field)
			{
				case CalendarField.Year: y = value; break;
				case CalendarField.Month: mo = value; break;
				case CalendarField.Date: day = value; break;
				case CalendarField.DayOfYear: Local = new DateTime(y, 1, 1).AddDays(value - 1) + time; return;
				case CalendarField.DayOfWeek: Local = d.AddDays(((value - FirstDayOfWeek + 7) % 7) - DayInWeek(d)); return;
				case CalendarField.WeekOfYear: Local = d.AddDays(7 * (value - WeekOfYear(d))); return;
				case CalendarField.HourOfDay: time = new TimeSpan(0, value, time.Minutes, time.Seconds, time.Milliseconds); break;
				case CalendarField.Hour: time = new TimeSpan(0, d.Hour / 12 * 12 + value, time.Minutes, time.Seconds, time.Milliseconds); break;
				case CalendarField.Minute: time = new TimeSpan(0, time.Hours, value, time.Seconds, time.Milliseconds); break;
				case CalendarField.Second: time = new TimeSpan(0, time.Hours, time.Minutes, value, time.Milliseconds); break;
				case CalendarField.Millisecond: time = new TimeSpan(0, time.Hours, time.Minutes, time.Seconds, value); break;
				default: return;
			}
			Local = new DateTime(1, 1, 1).AddYears(y - 1).AddMonths(mo).AddDays(day - 1) + time;
		}

		public void Set(int year, int month, int date) { Set(CalendarField.Year, year); Set(CalendarField.Month, month); Set(CalendarField.Date, date); }

		public void Add(CalendarField field, int amount)
		{
			var d = Local;
			switch (field)
			{
				case CalendarField.Year: d = d.AddYears(amount); break;
				case CalendarField.Month: d = d.AddMonths(amount); break;
				case CalendarField.WeekOfYear: case CalendarField.WeekOfMonth: case CalendarField.DayOfWeekInMonth: d = d.AddDays(7.0 * amount); break;
				case CalendarField.Date: case CalendarField.DayOfYear: case CalendarField.DayOfWeek: d = d.AddDays(amount); break;
				case CalendarField.Hour: case CalendarField.HourOfDay: _ms += amount * 3600000L; return;
				case CalendarField.Minute: _ms += amount * 60000L; return;
				case CalendarField.Second: _ms += amount * 1000L; return;
				case CalendarField.Millisecond: _ms += amount; return;
				default: return;
			}
			Local = d;
		}

		public void Clear() => Local = new DateTime(1970, 1, 1);
	}
}

namespace Java.Util.Regex
{
	public sealed class Pattern : Java.Lang.Object
	{
		public const int CaseInsensitive = 2;
		internal readonly System.Text.RegularExpressions.Regex Regex;
		readonly string _source;
		Pattern(string regex, int flags)
		{
			_source = regex;
			Regex = new System.Text.RegularExpressions.Regex(regex, (flags & CaseInsensitive) != 0 ? System.Text.RegularExpressions.RegexOptions.IgnoreCase : 0);
		}
		public static Pattern Compile(string regex) => new Pattern(regex, 0);
		public static Pattern Compile(string regex, int flags) => new Pattern(regex, flags);
		public Matcher Matcher(string input) => new Matcher(this, input);
		public override string ToString() => _source;
	}

	public sealed class Matcher : Java.Lang.Object
	{
		readonly Pattern _p;
		readonly string _input;
		System.Text.RegularExpressions.Match _m;
		internal Matcher(Pattern p, string input) { _p = p; _input = input; }
		public bool Matches() { _m = new System.Text.RegularExpressions.Regex(@"\A(?:" + _p + @")\z", _p.Regex.Options).Match(_input); return _m.Success; }
		public bool Find() { _m = _m == null ? _p.Regex.Match(_input) : _m.NextMatch(); return _m.Success; }
		public string Group() => _m?.Value;
		public string Group(int group) => _m?.Groups[group].Value;
		public int Start() => _m.Index;
		public int End() => _m.Index + _m.Length;
	}
}

namespace Java.Util.Concurrent
{
	using Java.Lang;

	public class TimeUnit : Java.Lang.Object
	{
		readonly long _ms;
		TimeUnit(long ms) { _ms = ms; }
		public static TimeUnit Milliseconds { get; } = new TimeUnit(1);
		public static TimeUnit Seconds { get; } = new TimeUnit(1000);
		public static TimeUnit Minutes { get; } = new TimeUnit(60000);
		public static TimeUnit Hours { get; } = new TimeUnit(3600000);
		public long ToMillis(long duration) => duration * _ms;
	}

	public interface IFuture : IJavaObject { bool Cancel(bool mayInterruptIfRunning); bool IsCancelled { get; } bool IsDone { get; } }
	public interface IScheduledFuture : IFuture { }

	public class ScheduledThreadPoolExecutor : Java.Lang.Object
	{
		readonly List<Future> _tasks = new List<Future>();
		public ScheduledThreadPoolExecutor(int corePoolSize) { }

		/// <summary>Runs on timer threads; a run that throws stops later runs, as in Java.</summary>
		public IScheduledFuture ScheduleAtFixedRate(IRunnable command, long initialDelay, long period, TimeUnit unit)
		{
			var f = new Future();
			f.Timer = new Timer(_ => { try { command.Run(); } catch (System.Exception) { f.Cancel(false); } }, null, unit.ToMillis(initialDelay), unit.ToMillis(period));
			lock (_tasks) _tasks.Add(f);
			return f;
		}

		public IScheduledFuture Schedule(IRunnable command, long delay, TimeUnit unit)
		{
			var f = new Future();
			f.Timer = new Timer(_ => { f.IsDone = true; command.Run(); }, null, unit.ToMillis(delay), Timeout.Infinite);
			lock (_tasks) _tasks.Add(f);
			return f;
		}

		public void Shutdown() { lock (_tasks) foreach (var f in _tasks) f.Cancel(false); }

		class Future : Java.Lang.Object, IScheduledFuture
		{
			internal Timer Timer;
			public bool IsCancelled { get; private set; }
			public bool IsDone { get; internal set; }
			public bool Cancel(bool mayInterruptIfRunning)
			{
				if (IsDone || IsCancelled) return false;
				IsCancelled = IsDone = true;
				Timer?.Dispose();
				return true;
			}
		}
	}
}

namespace Java.IO
{
	public class IOException : Java.Lang.Exception { public IOException() { } public IOException(string message) : base(message) { } }
	public class FileNotFoundException : IOException { public FileNotFoundException(string message) : base(message) { } }

	public class File : Java.Lang.Object
	{
		public const string Separator = "/";
		public const char SeparatorChar = '/';
		public File(string path) { Path = path; }
		public File(string parent, string child) : this(parent == null ? child : SIO.Path.Combine(parent, child)) { }
		public File(File parent, string child) : this(parent?.Path, child) { }
		public string Path { get; }
		public string AbsolutePath => SIO.Path.GetFullPath(Path);
		public string Name => SIO.Path.GetFileName(Path);
		public string Parent => SIO.Path.GetDirectoryName(Path);
		public File ParentFile => Parent == null ? null : new File(Parent);
		public bool IsDirectory => SIO.Directory.Exists(Path);
		public bool IsFile => SIO.File.Exists(Path);
		public bool Exists() => IsFile || IsDirectory;
		public long Length() => IsFile ? new SIO.FileInfo(Path).Length : 0;
		public string[] List() => IsDirectory ? SIO.Directory.GetFileSystemEntries(Path).Select(SIO.Path.GetFileName).ToArray() : null;
		public File[] ListFiles() => IsDirectory ? SIO.Directory.GetFileSystemEntries(Path).Select(p => new File(p)).ToArray() : null;
		public bool Mkdir() { if (Exists() || !SIO.Directory.Exists(Parent ?? ".")) return false; SIO.Directory.CreateDirectory(Path); return true; }
		public bool Mkdirs() { if (Exists()) return false; SIO.Directory.CreateDirectory(Path); return true; }
		public bool CreateNewFile() { if (Exists()) return false; SIO.File.Create(Path).Dispose(); return true; }

		/// <summary>As in Java, a directory is deleted only when empty.</summary>
		public bool Delete()
		{
			try
			{
				if (IsFile) { SIO.File.Delete(Path); return true; }
				if (IsDirectory && !SIO.Directory.EnumerateFileSystemEntries(Path).Any()) { SIO.Directory.Delete(Path); return true; }
			}
			catch (System.Exception) { }
			return false;
		}

		public bool SetReadable(bool readable, bool ownerOnly)
		{
			if (!Exists() || OperatingSystem.IsWindows()) return false;
			var all = SIO.UnixFileMode.UserRead | SIO.UnixFileMode.GroupRead | SIO.UnixFileMode.OtherRead;
			var bits = ownerOnly ? SIO.UnixFileMode.UserRead : all;
			var mode = SIO.File.GetUnixFileMode(Path);
			SIO.File.SetUnixFileMode(Path, readable ? mode | bits : mode & ~bits);
			return true;
		}

		public override string ToString() => Path;
	}

	public abstract class InputStream : Java.Lang.Object
	{
		protected SIO.Stream Stream;
		protected InputStream(SIO.Stream stream) { Stream = stream; }
		public virtual int Read(byte[] buffer) => Read(buffer, 0, buffer.Length);
		public virtual int Read(byte[] buffer, int offset, int length) { int n = Stream.Read(buffer, offset, length); return n == 0 && length > 0 ? -1 : n; }
		public virtual void Close() => Stream.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Close(); }
	}

	public class BufferedInputStream : InputStream
	{
		public BufferedInputStream(SIO.Stream stream) : base(new SIO.BufferedStream(stream)) { }
	}

	public abstract class OutputStream : Java.Lang.Object
	{
		protected SIO.Stream Stream;
		protected OutputStream(SIO.Stream stream) { Stream = stream; }
		public void Write(byte[] buffer) => Stream.Write(buffer, 0, buffer.Length);
		public void Write(byte[] buffer, int offset, int count) => Stream.Write(buffer, offset, count);
		public void Write(int b) => Stream.WriteByte((byte)b);
		public void Flush() => Stream.Flush();
		public virtual void Close() => Stream.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Close(); }
	}

	public class FileOutputStream : OutputStream
	{
		public FileOutputStream(File file) : this(file.Path, false) { }
		public FileOutputStream(File file, bool append) : this(file.Path, append) { }
		public FileOutputStream(string path) : this(path, false) { }
		public FileOutputStream(string path, bool append) : base(Open(path, append)) { }
		static SIO.Stream Open(string path, bool append)
		{
			try { return new SIO.FileStream(path, append ? SIO.FileMode.Append : SIO.FileMode.Create, SIO.FileAccess.Write); }
			catch (System.Exception e) when (e is SIO.IOException || e is UnauthorizedAccessException) { throw new FileNotFoundException(path + ": " + e.Message); }
		}
	}

	public class ByteArrayOutputStream : OutputStream
	{
		public ByteArrayOutputStream() : base(new SIO.MemoryStream()) { }
		public byte[] ToByteArray() => ((SIO.MemoryStream)Stream).ToArray();
		public int Size() => (int)Stream.Length;
		public override void Close() { }
		public override string ToString() => System.Text.Encoding.UTF8.GetString(ToByteArray());
	}

	public abstract class Reader : Java.Lang.Object
	{
		internal SIO.TextReader Text;
		public virtual void Close() => Text.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Close(); }
	}

	public class InputStreamReader : Reader
	{
		public InputStreamReader(SIO.Stream stream) : this(stream, "UTF-8") { }
		public InputStreamReader(SIO.Stream stream, string charsetName) { Text = new SIO.StreamReader(stream, System.Text.Encoding.GetEncoding(charsetName)); }
	}

	public class BufferedReader : Reader
	{
		public BufferedReader(Reader reader) { Text = reader.Text; }
		public string ReadLine() => Text.ReadLine();
	}
}

namespace Java.Net
{
	public class UnknownHostException : Java.IO.IOException { public UnknownHostException(string message) : base(message) { } }

	public class InetAddress : Java.Lang.Object
	{
		readonly System.Net.IPAddress _address;
		InetAddress(string host, System.Net.IPAddress address) { HostName = host; _address = address; }
		public string HostName { get; }
		public string HostAddress => _address.ToString();
		public byte[] GetAddress() => _address.GetAddressBytes();

		/// <summary>Looks in AndroidHost.HostAddresses (the device's hosts file) first, then asks DNS.</summary>
		public static InetAddress GetByName(string host)
		{
			if (System.Net.IPAddress.TryParse(host, out var ip)) return new InetAddress(host, ip);
			if (Android.App.AndroidHost.HostAddresses.TryGetValue(host, out var mapped)) return new InetAddress(host, System.Net.IPAddress.Parse(mapped));
			try
			{
				var all = System.Net.Dns.GetHostAddresses(host);
				var v4 = all.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) ?? all.FirstOrDefault();
				if (v4 != null) return new InetAddress(host, v4);
			}
			catch (System.Exception) { }
			throw new UnknownHostException("Unable to resolve host \"" + host + "\"");
		}
	}
}
