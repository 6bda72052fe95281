/*
 * Keeps an in-memory list of installed app summaries in step with ZenritixSummaryDatabase, and
 * installs, updates and removes apps through messenger messages or direct calls. An install
 * request reads a manifest cached in Akavache, builds a summary from it and hands it to
 * ZenritixInstalled. A delete request, or sign-out in draft-sync mode, clears push messages and
 * cached blobs before the summary is dropped. Each change to the installed set goes through
 * RefreshInstalledList, whose property setter publishes ZenritixRepositoryChangedMessage. Rating
 * and like changes are saved to tracking records first and then posted to endpoints from the setup
 * service when the network is reachable.
 */
using System;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MvvmCross.Plugins.Messenger;
using Akavache;
using System.Reactive.Linq;
using System.Collections.Generic;
using MelnoVia.Core.JSONClasses;
using Newtonsoft.Json;
using System.Linq;
using MvvmCross.Platform;
using Xamarin;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MvvmCross.Core.Platform;
using Newtonsoft.Json.Linq;
using MvvmCross.Platform.Platform;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Keeps the installed list in step with ZenritixSummaryDatabase and announces each change over the
    /// messenger. Per-app rating, like and version data live apart from the summaries, in
    /// ActivityTrackingDatabase.
    /// </summary>
    public class ZenritixRepositoryService : IZenritixRepositoryService
    {
        public ZenritixRepositoryService(IMvxMessenger messenger, IZenritixNetworkService network,
            IZenritixPathService pathService, IZenritixSetupService setupService)
        {
            _messageBus = messenger;
            _networkService = network;
            _setupService = setupService;

            // The tokens are kept in fields because the MvvmCross messenger holds subscribers
            // weakly by default and drops a subscription once its token is collected.
            _deleteRequestMsgToken = _messageBus.Subscribe<ZenritixDeleteRequestMessage>(OnRemoveZenritixRequest);
            _nativeToken = _messageBus.Subscribe<NativePreinstallMessage>(OnNativeInstall);

            _signoutToken = _messageBus.Subscribe<LoginStateMessage>(OnSignout);

            // Loads the list before any caller reads InstalledApprs. The setter publishes
            // ZenritixRepositoryChangedMessage even during construction.
            RefreshInstalledList();
        }

        /// <summary>
        /// Apps are cleared at sign-out only in draft-sync startup mode. The loop walks a copy of
        /// InstalledApprs because each DoUninstall replaces the list. DoUninstall is async void, so
        /// the loop starts each removal without waiting for the previous one to finish.
        /// </summary>
        void OnSignout(LoginStateMessage obj)
        {
            if(StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DRAFTSYNC)
            {
                foreach (var installedZenritix in InstalledApprs.ToList())
                {
                    DoUninstall(installedZenritix.ZenritixGuid);
                }
            }
        }

        /// <summary>
        /// An app that is already installed gets an update check published first. DoInstall runs in
        /// either case, and ZenritixInstalled then updates the existing summary instead of adding a
        /// second one.
        /// </summary>
        async void OnNativeInstall(NativePreinstallMessage msg)
        {
            if(IsInstalled(msg.RequestedGuid))
            {
                _messageBus.Publish(new InstallOrUpdateZenritixMessage(this, msg.RequestedGuid)); // go handle updates, if available
            }
            await DoInstall(msg);
        }

        /// <summary>
        /// Needs the manifest cached under "&lt;guid&gt;.zenritix". If it is absent, GetObject throws
        /// and nothing is written.
        /// </summary>
        async Task<bool> DoInstall(NativePreinstallMessage msg)
        {
            // get the json, using the key id (and we will need profile too)
            string zenritixJson = await BlobCache.LocalMachine.GetObject<string>(msg.RequestedGuid + ".zenritix");
            var jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
            var manifest = jsonConverter.DeserializeObject<ZenritixManifest>(zenritixJson);
            // The description starts empty. The name and icon come from the cached manifest, while
            // the profile and version come from the request message.
            var newSummary = new ZenritixSummary()
            {
                ZenritixDescription = "",
                ZenritixGuid = msg.RequestedGuid,
                ZenritixName = manifest.Name,
                IconGuid = manifest.CustomIconGuid,
                ProfileGuid = msg.RequestedProfile,
                ZenritixVersionGuid = msg.RequestedVersion
            };
            // ZenritixInstalled chooses between adding and updating, so repeated installs of the
            // same guid leave a single summary.
            ZenritixInstalled(newSummary);
            _messageBus.Publish(new InstallOrUpdateZenritixMessage(this, msg.RequestedGuid)); // go handle updates, if available

            return true;
        }

        async void OnRemoveZenritixRequest(ZenritixDeleteRequestMessage msg)
        {
            DoUninstall(msg.DoomedZenritixGuid);
        }

        /// <summary>
        /// The removal order is: push messages, then the images named in the manifest, then the
        /// manifest, style and main blobs, and finally the summary. If the manifest can't be read,
        /// its images are left in place and the rest is still removed.
        /// </summary>
        async void DoUninstall(string whichGuid)
        {
            // Unknown guids are ignored, so a second delete request for the same guid does
            // nothing.
            if (IsInstalled(whichGuid))
            {
                Insights.Track("DoUninstallZenriTix", new Dictionary<string, string> { { "ZenriTixID", whichGuid } });
                Mvx.Resolve<IPushMessageService>().DeleteAllMessages(whichGuid); // Get rid of any pushmessages
                // The summary is read before the blobs are invalidated so that RemoveZenritix
                // still has the record to delete and the guid to announce.
                ZenritixSummary zenritixToDump = ZenritixSummaryDatabase.Instance.GetSummary(whichGuid);
                String json = null;
                var pathService = Mvx.Resolve<IZenritixPathService>();
                var jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
                try
                {
                    // Can we figure out all images that an zenritix uses?
                    json = await BlobCache.LocalMachine.GetObject<string>(whichGuid + ".zenritix");
                }
                catch
                {
                }
                if (json != null)
                {
                    var manifest = jsonConverter.DeserializeObject<ZenritixManifest>(json);
                    // Each image named in UserImageReferences is invalidated under its own guid
                    // key, not under a key derived from the app guid.
                    foreach (var imgRef in manifest.UserImageReferences)
                    {
                        BlobCache.LocalMachine.Invalidate(imgRef.imageGuid);
                    }
                }

                // if we delete whole thing, whacks at images we might still use elsewhere
                // just invalidate whats in the manifest
                BlobCache.LocalMachine.Invalidate(whichGuid + ".zenritix");
                BlobCache.LocalMachine.Invalidate(whichGuid + ".style");
                BlobCache.LocalMachine.Invalidate(whichGuid);

                this.RemoveZenritix(zenritixToDump);
            }
        }

        void OnZenritixFailed(ZenritixFailedMessage msg)
        {
            if(msg.AppStatus!=ZenritixSummary.AppStatus.Deleted)
                return;
            var isInstalled = this.IsInstalled(msg.RequestedGuid);
        }

        void RefreshInstalledList()
        {
            // Every assignment republishes ZenritixRepositoryChangedMessage, so each refresh notifies
            // watchers.
            InstalledApprs = ZenritixSummaryDatabase.Instance.GetInstalled().ToList();
        }

        /// <summary>
        /// Callers get the same list instance the service holds. The list is replaced, never
        /// changed in place, on each refresh, so a reference taken earlier keeps the old contents.
        /// </summary>
        public List<ZenritixSummary> InstalledApprs
        {
            get
            {
                return _installedApprs;
            }
            private set
            {
                _installedApprs = value;
                _messageBus.Publish(new ZenritixRepositoryChangedMessage(this));
            }
        }

        /// <summary>
        /// A new list is built on each read by filtering the current installed list on IsFavorite,
        /// so changes made to the returned list don't reach the service.
        /// </summary>
        public List<ZenritixSummary> FavoriteApprs
        {
            get
            {
                return _installedApprs.Where(appDat => appDat.IsFavorite).ToList();
            }
        }


        public ZenritixSummary SelectedZenritix { get; set;}

        public bool IsInstalled(ZenritixSummary whichZenritix)
        {
            return IsInstalled(whichZenritix.ZenritixGuid);
        }

        /// <summary>
        /// The answer comes from the database, not from InstalledApprs, so it stays correct even
        /// when the in-memory list has not been refreshed.
        /// </summary>
        public bool IsInstalled(string whichZenritixGuid)
        {
            return ZenritixSummaryDatabase.Instance.GetSummary(whichZenritixGuid) != null;
        }

        /// <summary>
        /// Clears the deleted flag first, so a reinstall brings back the earlier rating, like and
        /// reported versions. An existing app is only updated, with no ZenritixWasInstalledMessage. A
        /// new app is added, gets a tracking record and is announced.
        /// </summary>
        public void ZenritixInstalled(ZenritixSummary zenritixToInstall)
        {
            this.MarkAsDeleted(zenritixToInstall.ZenritixGuid, false);

            if(this.IsInstalled(zenritixToInstall.ZenritixGuid))
            {
                this.UpdateZenritix(zenritixToInstall);
            }
            else
            {
                ZenritixSummaryDatabase.Instance.AddSummary(zenritixToInstall);
                RefreshInstalledList();

                // don't enforce restra lazy tracking now by calling the method, just make sure it's there
                var tracking = ActivityTrackingDatabase.Instance.GetTracking(zenritixToInstall.ZenritixGuid, true);

                _messageBus.Publish(new ZenritixWasInstalledMessage(this, zenritixToInstall.ZenritixGuid));
            }
        }

        /// <summary>
        /// The summary is deleted and the flag is set before the refresh. Watchers reacting to
        /// either message therefore already see the app gone, with its rating and like reading as
        /// cleared.
        /// </summary>
        public void RemoveZenritix(ZenritixSummary zenritixToRemove)
        {
            ZenritixSummaryDatabase.Instance.DeleteSummary(zenritixToRemove);
            this.MarkAsDeleted(zenritixToRemove.ZenritixGuid, true);
            RefreshInstalledList();
            _messageBus.Publish(new ZenritixWasDeletedMessage(this, zenritixToRemove.ZenritixGuid));
        }
        
        /// <summary>
        /// Returns false and writes nothing for an app that is not in the database. With
        /// notifyWatchers false, the database changes but InstalledApprs keeps the old objects and
        /// no change message is sent until the next refresh.
        /// </summary>
        public bool UpdateZenritix(ZenritixSummary zenritixToUpdate, bool notifyWatchers=true)
        {
            if (!IsInstalled(zenritixToUpdate))
            {
                return false;
            }
            ZenritixSummaryDatabase.Instance.UpdateSummary(zenritixToUpdate);
            if(notifyWatchers)
                RefreshInstalledList();
            return true;
        }

        /// <summary>
        /// On success the caller's variable is replaced with the record read from the database by
        /// its guid. On false the variable is left as it was passed.
        /// </summary>
        public bool GetZenritix(ref ZenritixSummary whichZenritix)
        {
            var zenritixId = whichZenritix.ZenritixGuid;

            if (!IsInstalled(zenritixId))
            {
                return false;
            }

            whichZenritix = ZenritixSummaryDatabase.Instance.GetSummary(zenritixId);

            return true;
        }

        /// <summary>
        /// A null guid is ignored. Otherwise IsDeleted is set and saved, and GetOurRating,
        /// GetIsLiked and the version methods then treat the record as holding no data.
        /// </summary>
        protected void MarkAsDeleted(string whichZenritix, bool isDeleted)
        {
            if (whichZenritix == null)
                return;
            // don't create a new tracking obj if they want to delete
            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            if (tracking == null)
                return;
            tracking.IsDeleted = isDeleted;
            ActivityTrackingDatabase.Instance.UpdateTracking(tracking);
        }

        public async void SetOurRating(string whichZenritix, RatingValues newRating)
        {
            // Only values strictly between zero and Unrated are stored or sent. Any other rating
            // is ignored without notice.
            if ((newRating > 0) && (newRating < RatingValues.Unrated))
            {
                if (whichZenritix == null)
                    return;
                var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
                if (tracking == null)
                    return;
                // The rating is saved locally before any network work, so it persists when the
                // device is offline or the post fails.
                tracking.OurRating = newRating;
                ActivityTrackingDatabase.Instance.UpdateTracking(tracking);
                if (_networkService.IsReachable)
                {
                    // The device identifier cached in Akavache is sent as the profile id.
                    var deviceId = await BlobCache.LocalMachine.GetObject<string>(ZenritixController.DeviceIdentifierKey);
                    var rateUrl = _setupService.RateApi;
                    var jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
                    using (var client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Accept.Add(
                            new MediaTypeWithQualityHeaderValue("application/json"));
                        // The body is {Id, profileId, stars}, with stars holding the enum's
                        // integer value.
                        var data = new JObject();
                        data["Id"] = whichZenritix;
                        data["profileId"] = deviceId;
                        data["stars"] = (int)newRating;

                        var json = jsonConverter.SerializeObject(data);

                        try
                        {
                            // Any exception from the post or from reading the response is
                            // swallowed. The response body is read and then discarded.
                            var response = await client.PostAsync(rateUrl, new StringContent(json, Encoding.UTF8, "application/json")).ConfigureAwait(false);
                            await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unrated is returned for a null guid, a missing tracking record, or a record flagged as
        /// deleted.
        /// </summary>
        public RatingValues GetOurRating(string whichZenritix = null)
        {
            if (whichZenritix == null)
                return RatingValues.Unrated;

            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            if (tracking == null)
                return RatingValues.Unrated;

            if (tracking.IsDeleted) // if deleted it is an anachornism
                return RatingValues.Unrated;

            return tracking.OurRating;
        }

        public async void SetIsLiked(string whichZenritix, bool isLiked)
        {
            if (whichZenritix == null)
                return;

            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            var currZenritix = ZenritixSummaryDatabase.Instance.GetSummary(whichZenritix);
            // The like count moves by one per call in the given direction, whatever DidLike held
            // before, so two likes in a row add two.
            currZenritix.NumLikes += isLiked ? 1 : -1; // should make up for redundant like fast clicks!

            ZenritixSummaryDatabase.Instance.UpdateSummary(currZenritix);

            tracking.DidLike = isLiked;

            ActivityTrackingDatabase.Instance.UpdateTracking(tracking);
            if (_networkService.IsReachable)
            {
                var likeUrl = _setupService.LikeApi;
                var jsonConverter = Mvx.Resolve<IMvxJsonConverter>();
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(
                        new MediaTypeWithQualityHeaderValue("application/json"));
                    // The body is {id, IsLike}. Unlike a rating, no device id is sent with a like.
                    var data = new JObject();
                    data["id"] = whichZenritix;
                    data["IsLike"] = isLiked;
                    var json = jsonConverter.SerializeObject(data);

                    try
                    {
                        var response = await client.PostAsync(likeUrl, new StringContent(json, Encoding.UTF8, "application/json")).ConfigureAwait(false);
                        await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// False is returned for a null guid, a missing record or a deleted record. Otherwise the
        /// stored DidLike is returned.
        /// </summary>
        public bool GetIsLiked(string whichZenritix = null)
        {
            if (whichZenritix == null)
                return false;

            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            if (tracking == null)
                return false;

            if (tracking.IsDeleted) // if deleted it is an anachornism
                return false;

            return tracking.DidLike;
        }

        
        public void ReportThisVersion(string whichZenritix, string whichVersion) // API redundancy to avoid leaking tracking
        {
            // This check runs first, so a version already in the list is not appended again.
            if (GetDidReportVersion(whichZenritix, whichVersion))
                return;

            if (whichZenritix == null)
                return;
            if (whichVersion == null)
                return;

            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            if (tracking == null)
                return;
            if (tracking.IsDeleted) // if deleted it is an anachornism, don't bother
                return;
            // Versions are kept as one comma-joined string. Reporting 1.0 and then 1.1 stores
            // "1.0,1.1".
            if (String.IsNullOrEmpty(tracking.ReportedVersions))
                tracking.ReportedVersions = whichVersion;
            else
                tracking.ReportedVersions = string.Format("{0},{1}", tracking.ReportedVersions, whichVersion);

            ActivityTrackingDatabase.Instance.UpdateTracking(tracking);
        }

        /// <summary>
        /// ReportedVersions is split on commas and searched for an exact match. With "1.0,1.1"
        /// stored, 1.1 returns true and 1 returns false. A deleted record always answers false.
        /// </summary>
        public bool GetDidReportVersion(string whichZenritix, string whichVersion) // API redundancy to avoid leaking tracking
        {
            if (whichZenritix == null)
                return false;

            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            if (tracking == null)
                return false;

            if (tracking.IsDeleted) // if deleted it is an anachornism, don't bother
                return false;
            if (String.IsNullOrEmpty(tracking.ReportedVersions)) // nothing there
                return false;

            if (tracking.ReportedVersions.Split(',').Contains(whichVersion))
                return true;

            return false;
        }

        private MvxSubscriptionToken _deleteRequestMsgToken;

        private readonly MvxSubscriptionToken _nativeToken;
        private readonly MvxSubscriptionToken _signoutToken;
        private List<ZenritixSummary> _installedApprs;
        private IMvxMessenger _messageBus;
        private IZenritixNetworkService _networkService;
        private IZenritixSetupService _setupService;
    }
}
