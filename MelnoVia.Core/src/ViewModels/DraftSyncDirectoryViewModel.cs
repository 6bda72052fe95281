/*
 * Shows the signed-in user's apps as a collection of directory bars and reacts to messenger
 * traffic about them. The constructor subscribes to repository, failure and network messages and
 * then builds the bars. A repository change reloads the user bar, and a network change rebuilds
 * the whole collection. A failure message hides the busy overlay, logs an analytics event and
 * reports the reason. LaunchCommand hands a chosen app summary to the ZenritixController, and
 * GotoSearchCommand opens search only while online.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using MelnoVia.Core.Services;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Util;
using SQLite.Net;
using SQLite.Net.Attributes;

namespace MelnoVia.Core.ViewModels
{
    public class DraftSyncDirectoryViewModel : ZenritixViewModelCanError
    {
        private IMvxMessenger _messageBus;
        private IZenritixRepositoryService _repoService;
        private ZenritixController _zenritixController;
        private IZenritixNetworkService _networkService;
        private ISearchService _searchService;

        /// <summary>
        /// Holds the same instance that sits in DirectoryBars, so UpdateZenritixLists can reload it
        /// directly; SetupBars replaces both together.
        /// </summary>
        private GenericDirectoryBar UserAppsBar;

        /// <summary>
        /// Private set: SetupBars swaps in a whole new collection instead of editing the old one,
        /// and OnNetworkChanged raises the change for bindings.
        /// </summary>
        public FullyObservableCollection<GenericDirectoryBar> DirectoryBars { get; private set; }

        public DraftSyncDirectoryViewModel(IZenritixRepositoryService repo, ZenritixController controller, IMvxMessenger messenger, IZenritixNetworkService networkService, ISearchService searchService)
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

        private MvxCommand _gotoSearchCommand;
        public ICommand GotoSearchCommand { get { _gotoSearchCommand = _gotoSearchCommand ?? new MvxCommand(DoSearchCommand); return _gotoSearchCommand; } }
        public void DoSearchCommand()
        {
            // When offline the command does nothing and shows no message.
            if (IsOnline) ShowViewModel(typeof(SearchApprsViewModel));
        }

        private void SetupBars()
        {
            List<GenericDirectoryBar> bars = new List<GenericDirectoryBar>();

            // The bar is built from the ZenritixID saved at login, so a rebuild picks up the current
            // profile.
            UserAppsBar = new UserApprsDirectoryBar(_searchService, ProfileManager.Instance.ZenritixID);
            // Only one bar is built; it opens maximized under the label "Client Apps".
            UserAppsBar.IsMaximized = true;
            UserAppsBar.DisplayName = "Client Apps";
            bars.Add(UserAppsBar);

            DirectoryBars = null; //clear the old collection if it exists
            DirectoryBars = new FullyObservableCollection<GenericDirectoryBar>(bars); //setup the new collection
            // Each bar starts reloading its content as soon as the new collection exists.
            foreach(GenericDirectoryBar b in DirectoryBars)
            {
                b.ReloadBar();
            }
        }

        private void OnNetworkChanged(ZenritixNetworkStateChangedMessage msg)
        {
            // A reachability change rebuilds the bars from scratch, so a fresh UserAppsBar
            // replaces the old one; both property changes are then raised for bindings.
            SetupBars();
            RaisePropertyChanged(() => DirectoryBars);
            RaisePropertyChanged(() => IsOnline);
        }

        /// <summary>
        /// Read live from the network service on each access.
        /// </summary>
        public bool IsOnline { get { return _networkService.IsReachable; } }

        //message handling
        private MvxSubscriptionToken _installToken;
        private MvxSubscriptionToken _failToken;
        private MvxSubscriptionToken _netStateToken;
        public void UnsubscribeAll()
        {
            // Ends the three subscriptions made in the constructor.
            _installToken.Dispose();
            _failToken.Dispose();
            _netStateToken.Dispose();
        }

        private void OnZenritixFailed(ZenritixFailedMessage obj)
        {
            // Any busy overlay started by OnZenritixSelected is hidden before the error is shown.
            BusyPresentationHint b = new BusyPresentationHint(null, null); b.IsBusy = false;
            ChangePresentation(b);

            string message;
            // Suspended and Deleted give fixed messages, and Deleted also publishes a delete
            // request for RequestedGuid. Any other status chooses between a generic message and an
            // offline message, based on IsOnline when the failure arrives.
            switch (obj.AppStatus)
            {
                case ZenritixSummary.AppStatus.Suspended:
                    message = "That app is temporarily unavailable. Please contact the author for more information.";
                    break;
                case ZenritixSummary.AppStatus.Deleted:
                    message = "That app has been deleted by the author and has been removed from your device.";
                    Mvx.Resolve<IMvxMessenger>().Publish<ZenritixDeleteRequestMessage>(new ZenritixDeleteRequestMessage(this, obj.RequestedGuid));
                    break;
                default:
                    message = (IsOnline) ? "There is a problem with this app, please try again later." : "Internet connection is not available. Please connect to the internet and try again.";
                    break;
            }

            //Insights
            string insightsEvent = "ZenritixFail";
            Dictionary<string, string> dictEvent = new Dictionary<string, string>();
            dictEvent.Add("ZenriTixID", obj.RequestedGuid);
            dictEvent.Add("Status", message);
            // The event records the requested ID and the same message the user is about to see.
            Xamarin.Insights.Track(insightsEvent, dictEvent);

            // Clears the controller's loading flag before the error is shown.
            _zenritixController.LoadingZenritixInitiated = false;
            OnError(Level.Error, message);
        }

        protected void OnZenritixSelected(ZenritixSummary whichZenritix)
        {
            // The hint starts with IsBusy true and the title "Updating" plus the app name;
            // ShowSelectedZenritix receives it, and its string result decides below whether an
            // error appears.
            string message = _zenritixController.ShowSelectedZenritix(whichZenritix, new BusyPresentationHint("Updating " + whichZenritix.ZenritixName, null) { IsBusy = true }); 
            // A non-empty return from ShowSelectedZenritix is an error to display; null or empty means
            // the launch went ahead.
            if (!string.IsNullOrEmpty(message))
            {
                OnError(Level.Error, message);
            }
        }

        private void UpdateZenritixLists(ZenritixRepositoryChangedMessage zenritixRepositoryChangedMessage)
        {
            // Only the user bar reloads; DirectoryBars keeps the same collection instance.
            UserAppsBar.ReloadBar();
        }

        private MvxCommand<ZenritixSummary> _launchCommand;
        /// <summary>
        /// Takes the bound ZenritixSummary as its parameter and passes it straight to
        /// OnZenritixSelected.
        /// </summary>
        public ICommand LaunchCommand { get { _launchCommand = _launchCommand ?? new MvxCommand<ZenritixSummary>(DoLaunchCommand); return _launchCommand; } }
        private void DoLaunchCommand(ZenritixSummary summary)
        {
            OnZenritixSelected(summary);
        }
    }
}
