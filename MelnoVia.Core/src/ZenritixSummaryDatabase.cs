/*
 * Holds the list of installed summaries in memory, newest first, and persists the whole list to
 * Akavache's LocalMachine cache under one key after each change. Each summary gets an integer
 * DatabaseId from a running counter. Other stores, such as the push message list, key their
 * records by that id, while lookups here go by guid and ignore case. After the lazy singleton
 * creation, each method locks on the instance. Methods that change the list write it back
 * synchronously through ThreadsafeWrite, which re-enters the lock its callers hold.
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
    public class ZenritixSummaryDatabase
    {
        private static ZenritixSummaryDatabase _instance;
        private static readonly object _instanceLock = new object();
        const string SUMMARYDATAKEY = "summarydatabase";
		protected List<ZenritixSummary> _summaryData;
        /// <summary>
        /// The next DatabaseId to hand out, kept one above the highest id seen.
        /// </summary>
        protected int _nextDBIndex;

		public static ZenritixSummaryDatabase Instance
		{
			get
			{
				lock (_instanceLock)
				{
					if (_instance == null)
					{
						_instance = new ZenritixSummaryDatabase();
					}
				}
				return _instance;
			}
		}

        public ZenritixSummaryDatabase()
        {
            try
            {
                var thedata = BlobCache.LocalMachine.GetObject<List<ZenritixSummary>>(SUMMARYDATAKEY).ToTask().Result;
				// Sorting by id descending restores the newest-first order that AddSummary keeps,
				// e.g. stored ids 5, 2, 9 load as 9, 5, 2 and the next id becomes 10.
				_summaryData = thedata.OrderByDescending(summary => summary.DatabaseId).ToList();
				// When the stored list exists but is empty, this branch is skipped and the counter
				// keeps its default of 0; only a failed read sets it to 1.
				if (_summaryData.Any())
                {
				    _nextDBIndex = (from sum in _summaryData
									    select sum.DatabaseId).Max() + 1;
                }
			}
			catch (Exception e)
			{
				_summaryData = new List<ZenritixSummary>();
				_nextDBIndex = 1;
			}
        }

		void ThreadsafeWrite()
		{
			lock (_instance)
			{
				// Rewrites the whole list and waits for the insert; Monitor locks are reentrant,
				// so calling this while already holding the lock does not block.
				_  = BlobCache.LocalMachine.InsertObject<List<ZenritixSummary>>(SUMMARYDATAKEY, _summaryData).ToTask().Result;
			}
		}

        public ZenritixSummary GetSummary(string whichGuid)
        {
            lock (_instance)
            {
                // Returns the first case-insensitive guid match, or null when none exists.
                return _summaryData.FirstOrDefault(x => string.Compare(x.ZenritixGuid, whichGuid, System.StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        // inserts newest zenritix at the top of the list
        public void AddSummary(ZenritixSummary appDat)
        {
            lock (_instance)
            {
                // Any DatabaseId already set on appDat is overwritten with the counter value.
                appDat.DatabaseId = _nextDBIndex;
                _nextDBIndex++;
                _summaryData.Insert(0, appDat);
                ThreadsafeWrite();
            }
        }

        [Obsolete]
        public void MigrateSummaryDataFromSqlite (IEnumerable<ZenritixSummary> oldZenritixSummaries)
        {
            lock (_instance)
            {
				// The imported entries go after the existing ones, so in memory the list is not
				// ordered by id until the next load sorts it.
				_summaryData.AddRange(oldZenritixSummaries);
				ThreadsafeWrite();
                // Imported summaries keep their own DatabaseId. The next id comes from the highest
                // in the merged list, or is reset to 1 when the merged list is empty.
                if (_summaryData.Any())
                {
                    _nextDBIndex = (from sum in _summaryData select sum.DatabaseId).Max() + 1;
                }
                else
                {
                    _nextDBIndex = 1;
                }
            }
        }

		public void DeleteSummary(string doomedGuid)
		{
            // Looked up before taking the lock; an unknown guid passes null to Remove, and the
            // list is still rewritten.
            var toDelete = GetSummary(doomedGuid);

            lock (_instance)
            {
                _summaryData.Remove(toDelete);
                ThreadsafeWrite();
            }
		}
			
		public void DeleteSummary(ZenritixSummary doomedZenritix) {
		
			lock (_instance)
			{
				// Removes the stored entry with the same guid, which need not be this object; the
				// nested lock is reentrant.
				DeleteSummary(doomedZenritix.ZenritixGuid);
			}
		}

		public void UpdateSummary(ZenritixSummary toUpdate)
		{
			lock (_instance)
			{
				// Expects an entry with this guid to exist. DatabaseId is not copied, and
				// reassigning ZenritixGuid can only change its letter case, since the match
				// ignores case.
				var current = GetSummary(toUpdate.ZenritixGuid);
				current.ZenritixDescription = toUpdate.ZenritixDescription;
				current.ZenritixGuid = toUpdate.ZenritixGuid;
				current.ZenritixName = toUpdate.ZenritixName;
				current.ZenritixState = toUpdate.ZenritixState;
				current.ZenritixVersionGuid = toUpdate.ZenritixVersionGuid;
				current.AverageRating = toUpdate.AverageRating;
				current.IconGuid = toUpdate.IconGuid;
				current.IsFavorite = toUpdate.IsFavorite;
                current.NumLikes = toUpdate.NumLikes;
                current.NumDownloads  = toUpdate.NumDownloads;
				current.ProfileGuid = toUpdate.ProfileGuid;
				ThreadsafeWrite();
			}
		}

        public IEnumerable<ZenritixSummary> GetInstalled()
        {
			lock (_instance)
			{
                // Returns a copy taken under the lock, so later inserts and removals do not
                // change it.
                return _summaryData.ToList();
			}
        }
	}
}
