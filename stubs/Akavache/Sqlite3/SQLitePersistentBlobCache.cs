// Stand-in for Akavache.Sqlite3.SQLitePersistentBlobCache: the blob cache kept in one SQLite table, through sqlite-net.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using SQLite;

namespace Akavache.Sqlite3
{
	public class SQLitePersistentBlobCache : IBlobCache
	{
		// Times are UTC ticks; an entry without expiry gets DateTimeOffset.MaxValue.
		const string Schema = "CREATE TABLE IF NOT EXISTS CacheElement (Key TEXT PRIMARY KEY, TypeName TEXT, Value BLOB, CreatedAt INTEGER, Expiration INTEGER)";

		readonly object _gate = new object();
		readonly SQLiteConnection _db;

		public SQLitePersistentBlobCache(string databaseFile)
		{
			DatabaseFile = databaseFile;
			var dir = Path.GetDirectoryName(Path.GetFullPath(databaseFile));
			Directory.CreateDirectory(dir);
			_db = new SQLiteConnection(databaseFile);
			_db.Execute(Schema);
		}

		public string DatabaseFile { get; }

		static long Now => DateTimeOffset.UtcNow.UtcTicks;

		/// <summary>
		/// Runs the work on the calling thread under one lock and returns an observable that
		/// already holds the result or the error. Akavache's own cache queues its operations and
		/// completes them later on a background scheduler.
		/// </summary>
		IObservable<T> Run<T>(Func<T> work)
		{
			try
			{
				T result;
				lock (_gate) result = work();
				return Observable.Return(result);
			}
			catch (Exception ex)
			{
				return Observable.Throw<T>(ex);
			}
		}

		public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null, string typeName = null)
		{
			return Run(() =>
			{
				_db.Execute("INSERT OR REPLACE INTO CacheElement (Key, TypeName, Value, CreatedAt, Expiration) VALUES (?, ?, ?, ?, ?)",
					key, typeName, data, Now, (absoluteExpiration ?? DateTimeOffset.MaxValue).UtcTicks);
				return Unit.Default;
			});
		}

		public IObservable<byte[]> Get(string key)
		{
			return Run(() =>
			{
				var rows = _db.QueryScalars<byte[]>("SELECT Value FROM CacheElement WHERE Key = ? AND Expiration > ?", key, Now);
				if (rows.Count == 0)
					throw new KeyNotFoundException("The given key '" + key + "' was not present in the cache.");
				return rows[0] ?? new byte[0];
			});
		}

		public IObservable<IEnumerable<string>> GetAllKeys()
		{
			return Run(() => (IEnumerable<string>)_db.QueryScalars<string>("SELECT Key FROM CacheElement WHERE Expiration > ?", Now));
		}

		public IObservable<Unit> Invalidate(string key)
		{
			return Run(() =>
			{
				_db.Execute("DELETE FROM CacheElement WHERE Key = ?", key);
				return Unit.Default;
			});
		}

		public IObservable<Unit> Vacuum()
		{
			return Run(() =>
			{
				_db.Execute("DELETE FROM CacheElement WHERE Expiration <= ?", Now);
				_db.Execute("VACUUM");
				return Unit.Default;
			});
		}
	}
}
