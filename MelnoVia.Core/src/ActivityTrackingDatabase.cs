/*
 * Keeps a list of activity tracking records, one per guid, in memory. The list is read once from
 * Akavache's LocalMachine cache when the singleton is built. Lookups, creates, updates and the
 * bulk import all work on that list while holding a lock on the instance. Each change then writes
 * the whole list back under one key, synchronously, through ThreadsafeWrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Akavache;
using MelnoVia.Core.Models;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace MelnoVia.Core
{
    public class ActivityTrackingDatabase
    {
        /// <summary>
        /// Created lazily by Instance, and every instance method locks on this object.
        /// </summary>
        private static ActivityTrackingDatabase _instance;
        private static readonly object _instanceLock = new object();
        const string ACTIVITYDATAKEY="activitydatabase";
        protected List<ZenritixActivityTracking> _activityData;


        public static ActivityTrackingDatabase Instance
        {
            get { 
                // Creation is guarded by a separate lock object, since _instance cannot be locked
                // while it is still null.
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new ActivityTrackingDatabase();
                    }
                }
                return _instance;
            }
        }

        public ActivityTrackingDatabase()
        {
            try
            {
				// Blocks until the cache returns; a missing key or any other read failure is
				// caught below and starts an empty list.
				_activityData = BlobCache.LocalMachine.GetObject<List<ZenritixActivityTracking>>(ACTIVITYDATAKEY).ToTask().Result;
			}
            catch (Exception e)
            {
                _activityData = new List<ZenritixActivityTracking>();
            }
        }

        void ThreadsafeWrite()
        {
            // Callers already hold this lock, and Monitor locks are reentrant, so the nested lock
            // does not block. The whole list is rewritten, and the call waits for the insert to
            // finish.
            lock (_instance)
            {
                _ = BlobCache.LocalMachine.InsertObject<List<ZenritixActivityTracking>>(ACTIVITYDATAKEY, _activityData).ToTask().Result;
            }
        }

        public ZenritixActivityTracking GetTracking(string whichGuid, bool createIfNotFound = false)
        {
            lock (_instance)
            {
                // The guid match ignores case and returns only the first match; without
                // createIfNotFound a miss returns null.
                var result = _activityData.FirstOrDefault(x => string.Compare(x.ZenritixGuid, whichGuid, System.StringComparison.OrdinalIgnoreCase) == 0);
                if (result == null && createIfNotFound)
                {
                    var newEntry = new ZenritixActivityTracking();
                    newEntry.ZenritixGuid = whichGuid;
                    // ActivityId is the list size before the add, e.g. with three records stored
                    // the new one gets 3.
                    newEntry.ActivityId = _activityData.Count;
                    _activityData.Add(newEntry);
                    ThreadsafeWrite();
                    return newEntry;
                }

                return result;
            }
        }

        public void UpdateTracking(ZenritixActivityTracking toUpdate)
        {
            lock (_instance)
            {
                // Expects a record with this guid to exist already, as GetTracking(guid, true)
                // ensures; the result is used without a null check.
                var current = _activityData.FirstOrDefault(x => string.Compare(x.ZenritixGuid, toUpdate.ZenritixGuid, System.StringComparison.OrdinalIgnoreCase) == 0);
                current.DidLike = toUpdate.DidLike;
                current.DidReport = toUpdate.DidReport;
                current.HasUnreadMessages = toUpdate.HasUnreadMessages;
                current.IsDeleted = toUpdate.IsDeleted;
                current.OurRating = toUpdate.OurRating;
                // Only these fields are copied; the stored record keeps its own ZenritixGuid and
                // ActivityId.
                current.ReportedVersions = toUpdate.ReportedVersions;

                ThreadsafeWrite();
            }
        }

        public IEnumerable<ZenritixActivityTracking> GetApprsWithUnreadMessages ()
        {
            lock (_instance)
            {
                // ToList copies under the lock, so callers can enumerate the result while other
                // threads change the store.
                return _activityData.Where (ad => ad.HasUnreadMessages && !ad.IsDeleted).ToList ();
            }
        }


        [Obsolete]
        public void MigrateTrackingDataFromSqlite (IEnumerable<ZenritixActivityTracking> oldActivityTrackingData)
        {
			lock(_instance)
			{
				// Appends the records as given, with no guid duplicate check, and keeps their
				// imported ActivityId values.
				_activityData.AddRange(oldActivityTrackingData);
				ThreadsafeWrite();
			}
        }
    }
}
