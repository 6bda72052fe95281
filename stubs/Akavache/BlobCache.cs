// Stand-in for Akavache: the static BlobCache entry point and the IBlobCache interface the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using Akavache.Sqlite3;

namespace Akavache
{
	/// <summary>A key/value store of byte arrays. Every result emits one value and completes; the work runs at once.</summary>
	public interface IBlobCache
	{
		IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null, string typeName = null);
		/// <summary>Fails with KeyNotFoundException when the key is missing or expired.</summary>
		IObservable<byte[]> Get(string key);
		IObservable<IEnumerable<string>> GetAllKeys();
		IObservable<Unit> Invalidate(string key);
		/// <summary>Deletes the expired entries and compacts the store.</summary>
		IObservable<Unit> Vacuum();
	}

	public static class BlobCache
	{
		static readonly object _gate = new object();
		static IBlobCache _localMachine;

		public static string ApplicationName { get; set; } = "Akavache";

		/// <summary>Folder of LocalMachine's "blobs.db"; when null, Path.GetTempPath()/ApplicationName.</summary>
		public static string CacheDirectory { get; set; }

		/// <summary>Created on first use as a SQLitePersistentBlobCache on CacheDirectory/blobs.db, unless set before.</summary>
		public static IBlobCache LocalMachine
		{
			get
			{
				lock (_gate)
				{
					return _localMachine ??= new SQLitePersistentBlobCache(
						Path.Combine(CacheDirectory ?? Path.Combine(Path.GetTempPath(), ApplicationName), "blobs.db"));
				}
			}
			set { lock (_gate) _localMachine = value; }
		}
	}
}
