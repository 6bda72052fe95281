/*
 * Runs a one-time startup check of the app's local data, then picks the first screen. The
 * constructor starts VerifyEverything, which compares the schema version saved in the Akavache
 * local-machine cache with the current one. On a mismatch, ConvertOldData vacuums the cache, lets
 * CommonConversionTasks invalidate stale keys, filters the key list and hands version 0 data to
 * ConvertDataFromZero. That method rewrites GUID-keyed blobs and moves SQLite rows into the
 * summary and tracking databases. The key list in _listOfAllKeys is the state these steps share,
 * so it must be loaded before either helper runs, and navigation follows the static startup mode
 * whatever the conversion outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.IO;
using System.Threading.Tasks;

//Internal Services
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MelnoVia.Core.Services;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using Splat;
using SQLite.Net.Interop;
using MelnoVia.Core.Interfaces;

//Third Party Services
using Akavache;
using System.Runtime.CompilerServices;

namespace MelnoVia.Core.ViewModels
{
    public class StartupViewModel : MvxViewModel, IRemoveFromNavigationHistory
    {
        /// <summary>
        /// Static, so all instances share it, and it is read only when VerifyEverything reaches
        /// navigation; a value set before the view model is built decides the screen.
        /// </summary>
        public static StartupModes ZenritixStartupMode = StartupModes.DEFAULT;

        protected bool _isBusy;
        /// <summary>
        /// Every set raises PropertyChanged, even when the value is unchanged; it becomes true only
        /// in ConvertOldData and false just before navigation.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public enum StartupModes
        {
            DEFAULT,
            PREVIEWER,
            DRAFTSYNC
        }

        public StartupViewModel(
            IZenritixSetupService setupService,
            IMvxMessenger messenger,
            IZenritixRepositoryService repositoryService
        )
        {
            // A constructor cannot await, so the constructor returns at the first await inside
            // VerifyEverything and the rest of the check runs afterwards.
            VerifyEverything();
        }

        /// <summary>
        /// Filled by ConvertOldData from GetAllKeys and read by both helpers; it is null until
        /// then, and CommonConversionTasks would fail on it and return false.
        /// </summary>
        private IEnumerable<string> _listOfAllKeys;

        async void VerifyEverything()
        {
            // Schema version number of the current data layout
            var currentDataSchemaVersion = ZenritixSetupServiceBase.DataSchemaVersion;
            // A missing key leaves 0, so a fresh or never-versioned store is treated as version 0,
            // the only layout ConvertOldData can convert.
            var dataVersionOnDisk = 0;
            try
            {
                // Try/Catch returns empty value
                dataVersionOnDisk = await BlobCache.LocalMachine.GetObject<int>(ZenritixSetupServiceBase.DataSchemaVersionKey);
            }
            catch(KeyNotFoundException k)
            {
                
            }

            // Clean up vesions number (X+1)
            if (dataVersionOnDisk != currentDataSchemaVersion)
            {
                // Move, delete and clean existing database; a conversion that throws counts as
                // failed, and the start still goes on to the navigation below.
                var converted = false;
                try
                {
                    converted = await ConvertOldData(dataVersionOnDisk);
                }
                catch (Exception)
                {
                }
                if (converted)
                {
                    // The version is saved only after a successful conversion, so a failed
                    // conversion is tried again on the next start.
                    await BlobCache.LocalMachine.InsertObject<int>(ZenritixSetupServiceBase.DataSchemaVersionKey, currentDataSchemaVersion);

                    // After a successful conversion, the first installed entry, if any, is passed
                    // to UpdateZenritix.
                    var latestZenritix = ZenritixSummaryDatabase.Instance.GetInstalled().FirstOrDefault();

                    if(latestZenritix != null)
                    {
                        Mvx.Resolve<IZenritixRepositoryService>().UpdateZenritix(latestZenritix, true);
                    }
                }
            }

            IsBusy = false;
            // Example: PREVIEWER with a logged-in profile shows PreviewDirectoryViewModel,
            // otherwise LoginViewModel; DRAFTSYNC works the same way with its own pair; any other
            // mode shows DirectoryViewModel.
            switch (ZenritixStartupMode)
            {
                case StartupModes.PREVIEWER:

                    if (ProfileManager.Instance.AlreadyLoggedIn)
                    {
                        //Show the directory
                        ShowViewModel<PreviewDirectoryViewModel>();
                        return;
                    }
                    else
                    {
                        ShowViewModel<LoginViewModel>();
                    }
                    break;

                case StartupModes.DRAFTSYNC:

                    if (ProfileManager.Instance.AlreadyLoggedIn)
                    {
                        //Show the directory
                        ShowViewModel<DraftSyncDirectoryViewModel>();
                        return;
                    }
                    else
                    {
                        ShowViewModel<DSLoginViewModel>();
                    }
                    break;
                default:
                    ShowViewModel<DirectoryViewModel>();
                    break;
            }
        }

        async Task<bool> CommonConversionTasks()
        {
            try
            {
                var keysToInvalidate = _listOfAllKeys.Where(k => k.StartsWith("http") || k.Contains("_tweetcache") || k.Contains("_fbcache")).Select(k => k);
                keysToInvalidate = keysToInvalidate.Concat(new string[] { "LastMessageCheck", "ZenritixSearchCategories" });

                await BlobCache.LocalMachine.Invalidate(keysToInvalidate);
            }
            catch (Exception ex)
            {
                // A missing key still counts as success; any other error, including a null key
                // list, reports failure.
                if (!(ex is KeyNotFoundException))
                {
                    return false;
                }
            }
            return true;
        }

        async Task<bool> ConvertOldData(int dataVersionOnDisk)
        {
            switch (dataVersionOnDisk)
            {
                default:
                    // Blob cache one-time convertion
                    IsBusy = true;

                    // Vacuum runs on the thread pool, and the wait ends after about one second
                    // even if it has not finished, so a slow vacuum does not hold up startup.
                    var vacuumTask = Task.Run(() => { BlobCache.LocalMachine.Vacuum(); });
                    await Task.WhenAny(vacuumTask, Task.Delay(1000));

                    // Loaded here so CommonConversionTasks has keys to filter; it is read again
                    // after invalidation so the later filters see the store as it is then.
                    _listOfAllKeys = await BlobCache.LocalMachine.GetAllKeys();

                    var worked = await CommonConversionTasks();
                    if(!worked)
                    {
                        // This throw reaches the catch in VerifyEverything, so the start continues
                        // as unconverted and the version stays unsaved.
                        throw new InvalidDataException("Cannot perform common clean up on old akavache keys at convert time!");
                    }

                    // Data clean up
                    _listOfAllKeys = await BlobCache.LocalMachine.GetAllKeys();

                    // Keys ending in ".zenritix" give an ID made of the text before the first dot,
                    // e.g. "abc.zenritix" gives "abc"; the loop below then drops every key starting
                    // with that ID, so those entries are left out of the later conversion.
                    var zenritixIDS = _listOfAllKeys.Where(k => k.EndsWith(".zenritix")).Select(k => k.Substring(0, k.IndexOf('.')));
                    foreach (var zenritixID in zenritixIDS)
                    {
                        _listOfAllKeys = _listOfAllKeys.Where(k => !k.StartsWith(zenritixID)).Select(k => k);
                    }

                    // Every stored version reaches this point, but only 0 has a converter; any
                    // other version throws.
                    switch (dataVersionOnDisk)
                    {
                        case 0:
                            return await ConvertDataFromZero();
                        default:
                            throw new InvalidDataException("Invalid Akavache data format!");
                    }

            }
        }

        async Task<bool> ConvertDataFromZero()
        {
            try
            {
                // Clean up blob caches ( Possible Loss of Directory Records )
                Guid parseHelper;
                // A key qualifies only if it parses as a GUID and has no dot, so keys such as
                // "name.zenritix" are left untouched.
                var keys = _listOfAllKeys.Where(k => Guid.TryParse(k, out parseHelper) && !k.Contains(".")).Select(k => k);

                foreach (string key in keys)
                {
                    try 
                    {
                        // Each blob is read as a deserialized byte array and written back raw with
                        // Insert; a key that fails is skipped, so one bad entry does not stop the
                        // rest.
                        byte[] content = await BlobCache.LocalMachine.GetObject<byte[]>(key);
                        await BlobCache.LocalMachine.Insert(key, content);
                        continue;
                    }
                    catch(Exception e)
                    {
                        continue;
                    }
                }

                // Clean up Sqlite tables
                var dbService = Mvx.Resolve<IZenritixSql>();
                var pathService = Mvx.Resolve<IZenritixPathService>();

                try
                {
                    var conn = dbService.GetConnection(pathService.GetRepositoryNativePath());

                    // Both tables are created if missing before they are queried, so an older
                    // database without them gives empty results rather than an error.
                    conn.CreateTable<ZenritixActivityTracking>();
                    conn.CreateTable<ZenritixSummary>();

                    // Rows reach each migrator ordered by their ID column.
                    var zenritix = conn.Table<ZenritixSummary>().OrderBy(x => x.DatabaseId);
                    ZenritixSummaryDatabase.Instance.MigrateSummaryDataFromSqlite(zenritix);

                    var tracking = conn.Table<ZenritixActivityTracking>().OrderBy(x => x.ActivityId);
                    ActivityTrackingDatabase.Instance.MigrateTrackingDataFromSqlite(tracking);
                }
                catch (Exception ex)
                {
                    // The error is logged and rethrown, so a SQLite failure aborts the conversion
                    // and the schema version is not saved.
                    Mvx.Trace("SQL startup failed!");
                    throw ex;
                }

                // Clean up other databases
                var messengerService = Mvx.Resolve<IMvxMessenger>();
                var message = new ZenritixRepositoryChangedMessage(this);
                // Published only after both migrations succeed, telling subscribers the repository
                // has changed.
                messengerService.Publish(message);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
