/*
 * Drives the main directory screen, which is a list of bars of apps. Some bars show installed and
 * favourite apps from the repository service, and others show search queries. The constructor
 * stores its services, subscribes to repository, failure, favourite and network messages, and
 * builds the bars. Network changes rebuild every bar. Repository and favourite changes reload only
 * the installed and favourite bars. Launching an app goes through the controller, and controller
 * failures come back as a ZenritixFailedMessage, which is turned into a user-facing error. All
 * handlers stop once UnsubscribeAll disposes the tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;

using MelnoVia.Core.Services;

using MelnoVia.Core.Util;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;

using MelnoVia.Core.Interfaces;
using MvvmCross.Platform.Platform;


namespace MelnoVia.Core.ViewModels
{
	public class DirectoryViewModel : ZenritixViewModelCanError
	{
		IMvxMessenger _messageBus;
		IZenritixRepositoryService _repoService;
		ZenritixController _zenritixController;
		IZenritixNetworkService _networkService;
		ISearchService _searchService;

		public FullyObservableCollection<GenericDirectoryBar> DirectoryBars { get; private set; }
		/// <summary>
		/// These two bars are kept apart from the collection so that message handlers can reload
		/// them directly. SetupBars replaces them with new instances on every rebuild.
		/// </summary>
		GenericDirectoryBar InstalledBar;
		GenericDirectoryBar FavoriteBar;

		MvxCommand _gotoSearchCommand;
		/// <summary>
		/// The command is created on first read and reused after that.
		/// </summary>
		public ICommand GotoSearchCommand
		{
			get{
				_gotoSearchCommand = _gotoSearchCommand ?? new MvxCommand(DoSearchCommand);
				return _gotoSearchCommand;
			}
		}
        public void DoSearchCommand()
		{
            // When the network is unreachable the search command does nothing and shows no
            // message.
            if (IsOnline)
            {
                ShowViewModel(typeof(SearchApprsViewModel));
            }
		}
        public bool IsOnline
        {
            get
            {
                return _networkService.IsReachable;
            }
        }

		public DirectoryViewModel(IZenritixRepositoryService repo, ZenritixController controller, IMvxMessenger messenger, IZenritixNetworkService networkService, ISearchService searchService)
		{
			_messageBus = messenger;
			_repoService = repo;
			_zenritixController = controller;
			_networkService = networkService;
			_searchService = searchService;

			// The tokens are stored in fields because MvvmCross messenger subscriptions last only
			// as long as their token is referenced.
			_installToken = _messageBus.Subscribe<ZenritixRepositoryChangedMessage>(UpdateZenritixLists);
			_failToken = _messageBus.Subscribe<ZenritixFailedMessage>(OnZenritixFailed);
            _favoriteToken = _messageBus.Subscribe<ZenritixToggleFavoriteMessage>(OnFavorite);
            _netStateToken = _messageBus.Subscribe<ZenritixNetworkStateChangedMessage>(OnNetworkChanged);
            // The bars are built after the subscriptions, so the first IsOnline check decides
            // which bars appear at start.
            SetupBars();
		}

        private void SetupBars()
        {
            var barList = new List<GenericDirectoryBar>();

            InstalledBar = new MyApprsDirectoryBar(_repoService);
            FavoriteBar = new FavoritesDirectoryBar(_repoService);

            // Online, eight bars are built: the Now query, installed, favourites, four category
            // queries, and samples. Offline, only the installed and favourite bars are built,
            // since both come from the local repository.
            if (IsOnline)
            {
                barList.Add(new QueryDirectoryBar(_searchService, QueryType.Now));
                barList.Add(InstalledBar);
                barList.Add(FavoriteBar);
                barList.Add(new QueryDirectoryBar(_searchService, QueryType.ProductSales));
                barList.Add(new QueryDirectoryBar(_searchService, QueryType.Marketing));
                barList.Add(new QueryDirectoryBar(_searchService, QueryType.Training));
                barList.Add(new QueryDirectoryBar(_searchService, QueryType.Other));
                barList.Add(new SamplesDirectoryBar(_searchService));
            }else{
                barList.Add(InstalledBar);
                barList.Add(FavoriteBar);
            }

            DirectoryBars = null;
            DirectoryBars = new FullyObservableCollection<GenericDirectoryBar>(barList);
            // Each new bar loads its contents and starts collapsed.
            foreach (var bar in DirectoryBars)
            {
                bar.ReloadBar ();
                bar.IsMaximized = false;
            }
        }

        void OnNetworkChanged(ZenritixNetworkStateChangedMessage msg)
        {
            // The DirectoryBars setter is private and raises no notification, so the handler
            // raises it here after the rebuild, along with IsOnline.
            SetupBars();
            RaisePropertyChanged (() => DirectoryBars);   
            RaisePropertyChanged(() => IsOnline);
        }

		void OnFavorite(ZenritixToggleFavoriteMessage msg)
		{
			// Only the guid is set here. GetZenritix fills in the rest through the ref argument,
			// and then the favourite flag is flipped, so a favourite that was true is stored as
			// false. Only the favourites bar is reloaded.
			var zenritix = new ZenritixSummary { ZenritixGuid = msg.ZenritixIdToToggle };
			_repoService.GetZenritix (ref zenritix);
			zenritix.IsFavorite = !zenritix.IsFavorite;
			_repoService.UpdateZenritix (zenritix, false);
			FavoriteBar.ReloadBar ();
			Xamarin.Insights.Track ("FavoriteChanged", new Dictionary<string, string> { 
                {"ZenriTixID",msg.ZenritixIdToToggle},
                {"IsFavorite",zenritix.IsFavorite.ToString()}
            });
		}

		MvxSubscriptionToken _installToken;
		MvxSubscriptionToken _failToken;
		MvxSubscriptionToken _favoriteToken;
        MvxSubscriptionToken _netStateToken;
        /// <summary>
        /// Disposes all four subscriptions. After this call none of the message handlers in this
        /// class run.
        /// </summary>
        public void UnsubscribeAll()
		{
			_installToken.Dispose ();
			_failToken.Dispose ();
            _favoriteToken.Dispose();
            _netStateToken.Dispose();
		}

		void OnZenritixFailed(ZenritixFailedMessage obj)
		{
			// Clears the busy indicator shown by OnZenritixSelected before reporting the failure.
			var hints = new BusyPresentationHint (null, null) { IsBusy = false };
			ChangePresentation(hints);

			// Handle zenritix failure
			var message = "";
			// Suspended apps get a notice only. Deleted apps also publish a delete request for the
			// guid. Any other status gets a message that depends on whether the network is
			// currently reachable.
			switch (obj.AppStatus)
			{
			case ZenritixSummary.AppStatus.Suspended:
				message = "That ZenriTix is temporarily unavailable. Please contact the author for more information.";
				break;
			case ZenritixSummary.AppStatus.Deleted:
				message = "That ZenriTix has been deleted by the author and has been removed from your device.";
                Mvx.Resolve<IMvxMessenger>().Publish<ZenritixDeleteRequestMessage>(new ZenritixDeleteRequestMessage(this, obj.RequestedGuid));
                break;
			default:
                message = IsOnline ? "There is a problem with this ZenriTix, please try again later." : 
                                        "Internet connection is not available. Please connect to the internet and try again.";
				break;
			}
			Xamarin.Insights.Track ("ZenritixFail", new Dictionary<string, string> {
                {"ZenriTixID",obj.RequestedGuid},
                {"Status",message}
            });
			// The controller's loading flag is cleared before the error is reported.
			_zenritixController.LoadingZenritixInitiated = false;
            OnError.Invoke (Level.Error, message);
		}

		protected void OnZenritixSelected(ZenritixSummary whichZenritix)
		{
            // The busy hint is captioned "Updating " followed by the app's name. A non-empty
            // returned string is treated as an error, and null or empty means the launch went
            // ahead.
            var error = _zenritixController.ShowSelectedZenritix (whichZenritix
                , new BusyPresentationHint ("Updating " + whichZenritix.ZenritixName, null) { IsBusy = true });
			if (!string.IsNullOrEmpty (error)) {
				OnError.Invoke (Level.Error, error);
			}
		}
        void UpdateZenritixLists(ZenritixRepositoryChangedMessage zenritixRepositoryChangedMessage)
        {
            // Only the two repository-backed bars reload here, and the query bars keep their
            // current contents.
            InstalledBar.ReloadBar ();
            FavoriteBar.ReloadBar ();
		}

		MvxCommand<ZenritixSummary> _launchCommand;
		/// <summary>
		/// Like the search command, this is created lazily. Executing it with a summary leads to
		/// OnZenritixSelected.
		/// </summary>
		public ICommand LaunchCommand{
			get { 
				_launchCommand = _launchCommand ?? new MvxCommand<ZenritixSummary> (DoLaunchCommand);
				return _launchCommand;
			}
		}

		/// <summary>
		/// This is a plain method and not an ICommand, so views must call it directly.
		/// </summary>
		public void ShowTutorialCommand()
		{
			ShowViewModel<ZenritixTutorialViewModel> ();
		}

		void DoLaunchCommand(ZenritixSummary summary)
		{
			OnZenritixSelected (summary);
		}
	}
}
