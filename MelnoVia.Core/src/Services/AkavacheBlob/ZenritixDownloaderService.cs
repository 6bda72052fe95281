using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json.Linq;
using Splat;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services.AkavacheBlob
{
    /// <summary>
    /// Installs and updates zenritix: it answers InstallOrUpdateZenritixMessage and NativePreinstallMessage by
    /// storing the manifest, style, content and images in the Akavache keys ZenritixController reads
    /// ("&lt;guid&gt;.zenritix", "&lt;guid&gt;.style", "&lt;guid&gt;" and each image guid), then publishes
    /// ZenritixReadyMessage, or ZenritixFailedMessage with the server's status. It also loads and drops
    /// cached images.
    /// </summary>
    public class ZenritixDownloaderService : IZenritixDownloaderService
    {
        private readonly IMvxMessenger _messageBus;
        private readonly IZenritixSetupService _setupService;
        private readonly IZenritixRepositoryService _repoService;
        private readonly IZenritixNetworkService _networkService;
        private readonly IMvxJsonConverter _jsonConverter;

        // Kept in fields because a subscription lasts only while its token is referenced.
        private readonly MvxSubscriptionToken _installToken;
        private readonly MvxSubscriptionToken _preinstallToken;

        // The same request often arrives twice (see ZenritixRepositoryService.OnNativeInstall); one run
        // per zenritix at a time.
        private readonly HashSet<string> _running = new HashSet<string>();

        public ZenritixDownloaderService(IMvxMessenger messenger, IZenritixSetupService setupService,
            IZenritixRepositoryService repoService, IZenritixNetworkService networkService, IMvxJsonConverter jsonConverter)
        {
            _messageBus = messenger;
            _setupService = setupService;
            _repoService = repoService;
            _networkService = networkService;
            _jsonConverter = jsonConverter;

            _installToken = _messageBus.Subscribe<InstallOrUpdateZenritixMessage>(OnInstallOrUpdate);
            _preinstallToken = _messageBus.Subscribe<NativePreinstallMessage>(OnNativePreinstall);
        }

        void OnInstallOrUpdate(InstallOrUpdateZenritixMessage msg)
        {
            Run(msg.RequestedGuid);
        }

        /// <summary>
        /// A bundled zenritix whose blobs came with the preinstall asset is installed from the cache by
        /// ZenritixRepositoryService, which then asks for an update; only a missing one is downloaded here.
        /// </summary>
        async void OnNativePreinstall(NativePreinstallMessage msg)
        {
            var keys = await BlobCache.LocalMachine.GetAllKeys();
            if (!keys.Contains(msg.RequestedGuid + ".zenritix"))
                Run(msg.RequestedGuid);
        }

        async void Run(string whichGuid)
        {
            lock (_running)
            {
                if (!_running.Add(whichGuid))
                    return;
            }
            try
            {
                var status = await InstallOrUpdate(whichGuid);
                Progress(whichGuid, ActivityStates.EndActivity, 1);
                _messageBus.Publish(new DismissModalMessage(this));
                if (IsOpenable(status))
                    _messageBus.Publish(new ZenritixReadyMessage(this, whichGuid));
                else
                    _messageBus.Publish(new ZenritixFailedMessage(this, whichGuid, status));
            }
            finally
            {
                lock (_running)
                    _running.Remove(whichGuid);
            }
        }

        /// <summary>
        /// An installed zenritix is checked against UpdateApi and downloaded again only when the server holds
        /// another version; offline, or when the service can't be reached, it opens from the cache. Returns
        /// the server's status, or Error when a zenritix that is not installed could not be fetched.
        /// </summary>
        async Task<ZenritixSummary.AppStatus> InstallOrUpdate(string whichGuid)
        {
            Progress(whichGuid, ActivityStates.BeginActivity, 0);
            var installed = new ZenritixSummary { ZenritixGuid = whichGuid };
            bool isInstalled = _repoService.GetZenritix(ref installed);
            if (isInstalled && !_networkService.IsReachable)
                return ZenritixSummary.AppStatus.Published;
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
                {
                    if (isInstalled)
                    {
                        var update = JObject.Parse(await client.GetStringAsync(string.Format(_setupService.UpdateApi, whichGuid, installed.ZenritixVersionGuid)));
                        var status = ParseStatus(update["Status"]);
                        if (!IsOpenable(status) || !(bool)update["UpdateAvailable"])
                            return status;
                    }
                    return await Download(client, whichGuid, installed);
                }
            }
            catch (Exception)
            {
                return isInstalled ? ZenritixSummary.AppStatus.Published : ZenritixSummary.AppStatus.Error;
            }
        }

        /// <summary>
        /// DownloadApi answers with the zenritix's version and its EditableZenritix: Manifest, Style and
        /// Content as JSON strings, plus status, profile, counts and description. The images are fetched
        /// from the blob store before the three blobs are written, so a broken download leaves an installed
        /// zenritix as it was.
        /// </summary>
        async Task<ZenritixSummary.AppStatus> Download(HttpClient client, string whichGuid, ZenritixSummary installed)
        {
            var response = JObject.Parse(await client.GetStringAsync(string.Format(_setupService.DownloadApi, whichGuid)));
            var editable = response["EditableZenritix"];
            var status = ParseStatus(editable["Status"]);
            if (!IsOpenable(status))
                return status;

            var manifestJson = (string)editable["Manifest"];
            var manifest = _jsonConverter.DeserializeObject<ZenritixManifest>(manifestJson);
            var images = (manifest.UserImageReferences ?? new List<UserImageReference>()).Select(r => r.imageGuid).Distinct().ToList();
            for (int i = 0; i < images.Count; i++)
            {
                var bytes = await client.GetByteArrayAsync(_setupService.Blobstore + images[i]);
                await BlobCache.LocalMachine.Insert(images[i], bytes);
                Progress(whichGuid, ActivityStates.UpdateActivityProgress, (i + 1f) / (images.Count + 1));
            }
            await BlobCache.LocalMachine.InsertObject<string>(whichGuid + ".zenritix", manifestJson);
            await BlobCache.LocalMachine.InsertObject<string>(whichGuid + ".style", (string)editable["Style"]);
            await BlobCache.LocalMachine.InsertObject<string>(whichGuid, (string)editable["Content"]);

            // ZenritixInstalled adds a new summary, or updates the stored one, keeping its favourite flag.
            _repoService.ZenritixInstalled(new ZenritixSummary(installed)
            {
                ZenritixName = manifest.Name,
                IconGuid = manifest.CustomIconGuid,
                ZenritixVersionGuid = (string)response["ZenritixAppVersion"],
                ProfileGuid = (string)editable["ProfileId"],
                ZenritixDescription = (string)editable["Description"],
                NumLikes = (int)editable["NumberOfLikes"],
                NumDownloads = (int)editable["NumberOfDownloads"],
                AverageRating = (float)editable["AverageRating"],
                ZenritixState = status
            });
            return status;
        }

        static ZenritixSummary.AppStatus ParseStatus(JToken status)
        {
            ZenritixSummary.AppStatus parsed;
            return Enum.TryParse((string)status, true, out parsed) ? parsed : ZenritixSummary.AppStatus.Error;
        }

        // The details page refuses Deleted, Error and Locked; the directories explain Suspended and Deleted.
        static bool IsOpenable(ZenritixSummary.AppStatus status)
        {
            return status != ZenritixSummary.AppStatus.Suspended && status != ZenritixSummary.AppStatus.Deleted
                && status != ZenritixSummary.AppStatus.Locked && status != ZenritixSummary.AppStatus.Error;
        }

        void Progress(string whichGuid, ActivityStates state, float progress)
        {
            _messageBus.Publish(new ZenritixProgressMessage(this, whichGuid) { ActivityState = state, ActivityProgress = progress });
        }

        public async Task<IBitmap> LoadImageFromUrlAsync(string key, string url, bool shouldExpire)
        {
            // Network images are kept two days, as the image converters keep theirs.
            var bytes = await BlobCache.LocalMachine.DownloadUrl(key, url, null, false, shouldExpire ? DateTimeOffset.Now.AddDays(2) : (DateTimeOffset?)null);
            return await BitmapLoader.Current.Load(new MemoryStream(bytes), null, null);
        }

        public async Task<IBitmap> LoadImageAsync(string key)
        {
            var bytes = await BlobCache.LocalMachine.Get(key);
            return await BitmapLoader.Current.Load(new MemoryStream(bytes), null, null);
        }

        public IBitmap LoadImage(String key)
        {
            return LoadImageAsync(key).Result;
        }

        public void DeleteImage(string key)
        {
            BlobCache.LocalMachine.Invalidate(key);
        }
    }
}
