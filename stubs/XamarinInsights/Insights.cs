// Stand-in for Xamarin.Insights (analytics): records every call in Insights.Recorded instead of sending it.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Xamarin
{
	public interface ITrackHandle : IDisposable
	{
		void Start();
		void Stop();
	}

	public static class Insights
	{
		public enum Severity
		{
			Warning,
			Error,
		}

		/// <summary>One recorded call: Kind is "Track", "TrackTime" or "Report".</summary>
		public class Record
		{
			public string Kind { get; set; }
			public string Identifier { get; set; }
			public IDictionary<string, string> Data { get; set; }
			public Exception Exception { get; set; }
			public Severity? Severity { get; set; }
			public TimeSpan? Duration { get; set; }
		}

		static readonly List<Record> _recorded = new List<Record>();

		public static bool IsInitialized { get; private set; }
		public static string ApiKey { get; private set; }

		/// <summary>A copy of the calls recorded so far.</summary>
		public static IList<Record> Recorded { get { lock (_recorded) return _recorded.ToArray(); } }

		static void Add(Record record) { lock (_recorded) _recorded.Add(record); }

		public static void Initialize(string apiKey, object appContext = null)
		{
			ApiKey = apiKey;
			IsInitialized = true;
		}

		public static void Track(string trackIdentifier, IDictionary<string, string> table = null)
		{
			Add(new Record { Kind = "Track", Identifier = trackIdentifier, Data = table });
		}

		/// <summary>The returned handle is already running; Stop or Dispose records the elapsed time once.</summary>
		public static ITrackHandle TrackTime(string identifier, IDictionary<string, string> table = null)
		{
			var handle = new TrackHandle(identifier, table);
			handle.Start();
			return handle;
		}

		public static void Report(Exception exception, Severity warningLevel = Severity.Warning)
		{
			Report(exception, (IDictionary<string, string>)null, warningLevel);
		}

		public static void Report(Exception exception, string key, string value, Severity warningLevel = Severity.Warning)
		{
			Report(exception, new Dictionary<string, string> { { key, value } }, warningLevel);
		}

		public static void Report(Exception exception, IDictionary<string, string> extraData, Severity warningLevel = Severity.Warning)
		{
			Add(new Record { Kind = "Report", Exception = exception, Data = extraData, Severity = warningLevel });
		}

		class TrackHandle : ITrackHandle
		{
			readonly string _identifier;
			readonly IDictionary<string, string> _table;
			readonly Stopwatch _watch = new Stopwatch();
			bool _recorded;

			public TrackHandle(string identifier, IDictionary<string, string> table)
			{
				_identifier = identifier;
				_table = table;
			}

			public void Start() { _watch.Start(); }

			public void Stop()
			{
				_watch.Stop();
				if (_recorded) return;
				_recorded = true;
				Add(new Record { Kind = "TrackTime", Identifier = _identifier, Data = _table, Duration = _watch.Elapsed });
			}

			public void Dispose() { Stop(); }
		}
	}
}
