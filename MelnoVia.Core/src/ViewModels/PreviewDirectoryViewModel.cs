/*
 * Shows bars of ZenriTix apps: the user's own bar always, plus a samples bar only while the
 * network is reachable. The constructor stores its services, subscribes to three messages and
 * builds the bars. A network change rebuilds the whole set, a repository change reloads only the
 * user's bar, and a failure message hides the busy overlay, turns the app status into a user
 * message, tracks it and reports it. LaunchCommand hands a selected app to the controller together
 * with a busy hint.
 */
using System;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Services;
using MelnoVia.Core.Models;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using System.Linq;
using MelnoVia.Core.Util;
using MelnoVia.Core.Messages;
using Xamarin;
using System.Collections.Generic;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace MelnoVia.Core.ViewModels
{
    public class PreviewDirectoryViewModel : ZenritixViewModelCanError
    {
        private readonly IMvxMessenger _messageBus;
        private readonly IZenritixRepositoryService _repoService;
        private readonly IZenritixNetworkService _networkService;
        private readonly ISearchService _searchService;
        private readonly ZenritixController _zenritixController;
        /// <summary>
        /// Replaced on every SetupBars call, and the same instance is placed in DirectoryBars.
        /// </summary>
        private GenericDirectoryBar UserAppsBar;

        private MvxSubscriptionToken _installToken;
        private MvxSubscriptionToken _failToken;
        private MvxSubscriptionToken _netStateToken;

        public FullyObservableCollection<GenericDirectoryBar> DirectoryBars { get; private set; }
        /// <summary>
        /// Read live from the network service with no stored copy, so OnNetworkChanged must raise
        /// its change notification itself.
        /// </summary>
        public bool IsOnline { get { return _networkService.IsReachable; } }

        /// <summary>
        /// Subscriptions are made and the bars are built here, so DirectoryBars is filled once
        /// construction ends.
        /// </summary>
        public PreviewDirectoryViewModel(IZenritixRepositoryService repo, ZenritixController controller, IMvxMessenger messenger, IZenritixNetworkService networkService, ISearchService searchService)
        {
            _messageBus = messenger;
            _repoService = repo;
            _zenritixController = controller;
            _networkService = networkService;
            _searchService = searchService;

            _installToken = _messageBus.Subscribe<ZenritixRepositoryChangedMessage>(UpdateZenritixLists);
            _failToken = _messageBus.Subscribe<ZenritixFailedMessage>(OnZenritixFailed);
            _netStateToken = _messageBus.Subscribe<ZenritixNetworkStateChangedMessage>(OnNetworkChanged);
            SetupBars();

        }
        private void SetupBars()
        {
            var dirs = new List<GenericDirectoryBar>();

            // The user's bar is rebuilt on every call, so UpdateZenritixLists always reloads the bar
            // that is currently shown.
            UserAppsBar = new UserApprsDirectoryBar(_searchService, ProfileManager.Instance.ZenritixID);

            // Online gives [user bar, samples bar]; offline gives [user bar] only.
            if (IsOnline)
            {
                dirs.Add(UserAppsBar);
                dirs.Add(new SamplesDirectoryBar(_searchService));
            }
            else dirs.Add(UserAppsBar);

            // The auto-property raises no change notification on its own; OnNetworkChanged raises
            // it after the rebuild.
            DirectoryBars = null;
            DirectoryBars = new FullyObservableCollection<GenericDirectoryBar>(dirs);

            // Every bar, new or reused, is reloaded and starts collapsed.
            foreach (GenericDirectoryBar bar in DirectoryBars)
            {
                bar.ReloadBar();
                bar.IsMaximized = false;
            }
        }
        private void OnNetworkChanged(ZenritixNetworkStateChangedMessage msg)
        {
            SetupBars();
            // have to manually invoke the property changed because this happens in background thread
            RaisePropertyChanged(()=>DirectoryBars);
            RaisePropertyChanged(()=>IsOnline);
        }
        public void UnsubscribeAll()
        {
            // All three tokens are set in the constructor, so none of them is null here.
            _installToken.Dispose();
            _failToken.Dispose();
            _netStateToken.Dispose();
        }

        /// <summary>
        /// Status is mapped to a message: Suspended and Deleted get fixed text, and any other
        /// status gets text chosen by IsOnline. Deleted also publishes a delete request. The
        /// controller's loading flag is cleared before the error is reported.
        /// </summary>
        private void OnZenritixFailed(ZenritixFailedMessage obj)
        {
            // hide the busy overlay
            var hideBusyHint = new BusyPresentationHint();
            hideBusyHint.IsBusy = false;
            ChangePresentation(hideBusyHint);

            var reason = "";
            switch(obj.AppStatus)
            {
                case ZenritixSummary.AppStatus.Suspended:
                    reason = "That ZenriTix is temporarily unavailable. Please contact the author for more information.";
                    break;
                case ZenritixSummary.AppStatus.Deleted:
                    {                        
                        reason = "That ZenriTix has been deleted by the author and has been removed from your device.";
                        // delete melnoVia since it will never come back to life.
                        var msg = new ZenritixDeleteRequestMessage(this, obj.RequestedGuid);
                        var messenger = Mvx.Resolve<IMvxMessenger>();
                        messenger.Publish<ZenritixDeleteRequestMessage>(msg);
                        break;
                    }
                default:
                    reason = IsOnline ? "There is a problem with this ZenriTix, please try again later." : "Internet connection is not available. Please connect to the internet and try again.";
                    break;

            }

            // The id and the chosen message are sent with the "ZenritixFail" event.
            Insights.Track("ZenritixFail", new Dictionary<string,string>{
                {"ZenriTixID", obj.RequestedGuid},
                {"Status", reason}
            });
            _zenritixController.LoadingZenritixInitiated = false;
            OnError(Level.Error, reason);

        }

        /// <summary>
        /// The busy hint is handed to the controller. A non-empty string returned from
        /// ShowSelectedZenritix means the load could not start.
        /// </summary>
        protected void OnZenritixSelected(ZenritixSummary whichZenritix)
        {
            // For example, ZenritixName "Maps" gives the text "Updating Maps".
            var busyHint = new BusyPresentationHint("Updating " + whichZenritix.ZenritixName);
            busyHint.IsBusy = true;
            var error = _zenritixController.ShowSelectedZenritix(whichZenritix, busyHint);
            if (!string.IsNullOrEmpty(error))
            {
                // means we couldn't load melnoVia for some reason
                OnError(Level.Error, error);
            }
        }

        /// <summary>
        /// The message content is ignored; only the user's bar reloads, and the samples bar stays
        /// as it is.
        /// </summary>
        private void UpdateZenritixLists(ZenritixRepositoryChangedMessage zenritixRepositoryChangedMessage)
        {
            UserAppsBar.ReloadBar();
        }

        private MvxCommand<ZenritixSummary> _launchCommand;
        public ICommand LaunchCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                _launchCommand = _launchCommand ?? new MvxCommand<ZenritixSummary>(DoLaunchCommand);
                return _launchCommand;
            }
        }

        /// <summary>
        /// Forwards the selected summary unchanged to OnZenritixSelected.
        /// </summary>
        private void DoLaunchCommand(ZenritixSummary summary)
        {
            OnZenritixSelected(summary);
        }
    }
}
