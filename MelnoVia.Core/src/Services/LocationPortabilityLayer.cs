/*
 * Keeps a list of push region records and a location permission state, and stores both in the
 * Akavache LocalMachine cache. Init restores the state, then the region list. Add, lookup and
 * remove each drop expired records first, and each change to the list is written back under one
 * cache key.
 */
using Akavache;
using Akavache.Sqlite3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
	public abstract class LocationPortabilityLayer
	{
		protected const string LocationStateKey = "LocationState";
		protected const string LocationTimeoutKey = "LocationTimeout";

		protected AppLocationState _AppLocationState = AppLocationState.Unknown;
		public AppLocationState LocationServiceState
		{
			get
			{
				return _AppLocationState;
			}
			set
			{
				_AppLocationState = value;
				// Each assignment is also stored, so the state survives restarts.
				BlobCache.LocalMachine.InsertObject<AppLocationState>(LocationStateKey, _AppLocationState);
			}
		}

		protected IList<PushRegionRecord> _regionList = new List<PushRegionRecord>();
		public bool TrackingRegionsAvailable { get { return _regionList.Any(); } }

		protected LocationPortabilityLayer()
		{
		}

		public virtual async Task Init()
		{
			// The cache is read only while no state is set; on first run NotRequired is created,
			// and the setter stores it again.
			if (_AppLocationState == AppLocationState.Unknown)
			{
				this.LocationServiceState = await BlobCache.LocalMachine.GetOrCreateObject<AppLocationState>(LocationStateKey, () => AppLocationState.NotRequired);
			}

			await LoadRegionData();
		}

		public virtual bool AddLocation(PushRegionRecord theLocation)
		{
			// Adding a region moves an Unknown state to AskUser.
			if (this.LocationServiceState == AppLocationState.Unknown)
				this.LocationServiceState = AppLocationState.AskUser;

			RemoveExpiredLocations();

			if (theLocation.IsExpired) return false;

			var Exists =
				(from r in _regionList
				 where r.Identifier == theLocation.Identifier
				 select r)
				 .FirstOrDefault();
			// A duplicate Identifier returns false and keeps the stored record, not the new one.
			if (Exists != null)
			{
				return false;
			}
			else
			{
				_regionList.Add(theLocation);
				this.SaveRegionData();
				return true;
			}
		}

		public virtual PushRegionRecord GetLocationById(string whichId)
		{
			RemoveExpiredLocations();

			return (from r in _regionList
				 where r.Identifier == whichId
				 select r)
				 .FirstOrDefault();
		}

		public virtual void RemoveLocation(string whichId)
		{
			var theLocation = GetLocationById(whichId);
			// The lookup has already pruned expired records, so an expired id returns here.
			if (theLocation == null) return;

			_regionList.Remove(theLocation);
			SaveRegionData();
		}

		protected IList<PushRegionRecord> ExpiredRecords
		{
			get
			{
				// ToList takes a snapshot, so callers can remove items from _regionList while
				// looping over it.
				return
					(from r in _regionList
					 where r.IsExpired
					 select r).ToList();
			}
		}

		public virtual void RemoveExpiredLocations()
		{
			foreach (var item in ExpiredRecords)
			{
				_regionList.Remove(item);
			}
			// Saves even when nothing was removed.
			this.SaveRegionData();
		}

		protected virtual async Task LoadRegionData()
		{
			try
			{
				_regionList = await BlobCache.LocalMachine.GetObject<IList<PushRegionRecord>>("regioncache");
				// Init awaits this, so the loaded list is in place when Init returns. A missing
				// cache key lands in the empty catch and keeps the current list.
				RemoveExpiredLocations();	// NB: Will save the list if needed.
			}
			catch (Exception)
			{
			}
		}

		protected virtual async void SaveRegionData()
		{
			if (_regionList != null)
			{
				// When expired records remain, RemoveExpiredLocations prunes them and calls back
				// here; the second pass finds none and writes the list.
				if (this.ExpiredRecords.Any())
				{
					RemoveExpiredLocations();
				}
				else
				{
					await BlobCache.LocalMachine.InsertObject<IList<PushRegionRecord>>("regioncache", _regionList);
				}
			}
		}

		protected async void SetDeferredLocationTimeout(int daysToDelay = 14)
		{
			// Stores the current UTC time with a cache expiry of daysToDelay days, so the default
			// entry lapses after 14 days.
			await BlobCache.LocalMachine.InsertObject<DateTime>(LocationTimeoutKey, DateTime.UtcNow, new TimeSpan(daysToDelay, 0, 0, 0));
		}
	}
}
