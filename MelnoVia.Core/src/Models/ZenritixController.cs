using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using System.Threading.Tasks;
using MelnoVia.Core.ViewModels;
using MelnoVia.Core.Util;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform;
using Akavache;
using System.Reactive.Threading.Tasks;
using System.Reactive.Linq;
using Xamarin;

namespace MelnoVia.Core.Models
{
	/// <summary>
	/// Loads a cached zenritix and moves between its pages. It reacts to navigation, ready, reload and
	/// share messages from the messenger.
	/// </summary>
	public class ZenritixController : MvxNavigatingObject
	{
		//SERVICES
		private readonly IMvxMessenger _messageBus;
		private readonly PageFactoryService _pageFactory;
		private readonly IMvxJsonConverter _jsonConverter;
		private readonly IZenritixNetworkService _networkService;
		private readonly IZenritixRepositoryService _repoService;

		//PROPERTIES
		public bool LoadingZenritixInitiated;
		public bool IsOnline
		{
			get{ return _networkService.IsReachable; }
		}
		/// <summary>
		/// Null until LoadZenritixManifest has read a manifest.
		/// </summary>
		public List<ClickableIcon> TabsForCurrentZenritix {
			get {
				if (_zenritixManifest != null)
					return _zenritixManifest.Tabs;
				else
					return null;
			}
		}
		public string CurrentPageGuid{
			get{ return _currentPageGuid; }
		}
		/// <summary>
		/// Needs a loaded manifest, because _zenritixManifest stays null until LoadZenritixManifest sets
		/// it.
		/// </summary>
		public string CurrentZenritixGuid{
			get{ return _zenritixManifest.ZenritixGuid; }
		}
		private bool _canNavigate;
		private string _currentPageGuid;
		public static string DeviceIdentifierKey = "ZenriTixDeviceIdentifier";
		private ZenritixManifest _zenritixManifest = null;
		private ZenritixContent _zenritixContent = null;

		//MESSAGING
		private readonly MvxSubscriptionToken _subTokenNavigate;
		private readonly MvxSubscriptionToken _subTokenReady;
		private readonly MvxSubscriptionToken _subTokenReload;
		private MvxSubscriptionToken _shareToken;

		public ZenritixController(IMvxMessenger messenger, IPageFactoryService pageFactory, IZenritixRepositoryService repo, IMvxJsonConverter mvxJsonConverter, IZenritixNetworkService networkService)
		{
			_jsonConverter = mvxJsonConverter;
			_messageBus = messenger;
			_pageFactory = pageFactory as PageFactoryService;
			_repoService = repo;
			_networkService = networkService;

			_networkService.SetNetworkConnectionTypeToCheck (ZenritixNetworkConnectionTypes.AnyConnection);
			_networkService.CheckByHostname ("service-host.example");
			// Every reachability change goes to OnNetworkChangedAction, which republishes it on
			// the messenger.
			_networkService.StartMonitoring (OnNetworkChangedAction);

			// Stays false until DisplayZenritix runs, so any earlier NavigationRequest throws.
			_canNavigate = false;

			// The tokens are kept in fields because a messenger subscription lasts only while its
			// token is referenced.
			_subTokenNavigate = _messageBus.Subscribe<NavigationRequest>(OnNavigationRequest);
			_subTokenReady = _messageBus.Subscribe<ZenritixReadyMessage>(OnZenritixReady);
			_subTokenReload = _messageBus.Subscribe<ForceReloadMessage> (OnForceReload);
			_shareToken = Mvx.Resolve<IMvxMessenger> ().Subscribe<ZenritixShareMessage>(OnShareRequest);

			//gets GUID for device ID if it isn't already set
			try
			{
				// Blocks on the cache read. If the key is missing the read fails, and any failure
				// falls through to storing a fresh GUID.
				var devId = BlobCache.LocalMachine.GetObject<string>(ZenritixController.DeviceIdentifierKey).ToTask().Result;
			}
			catch (Exception)
			{
				// The insert is not awaited, so the constructor returns before it completes.
				BlobCache.LocalMachine.InsertObject<String>(ZenritixController.DeviceIdentifierKey, Guid.NewGuid().ToString());
			}
		}

		//MESSAGING DELEGATE METHODS
		private void OnForceReload(ForceReloadMessage msg)
		{
			ChangePresentation (new DismissZenritixPresentationHint ());
			ShowViewModel<NativeStartupViewModel> ();
		}
		private void OnShareRequest(ZenritixShareMessage msg)
		{
			DelayShowDetails (msg.SharedGuid);
		}
		/// <summary>
		/// This is async void, so callers cannot await it or catch its exceptions. It dismisses
		/// melnovia, waits 500 ms, shows a busy hint, waits 100 ms, then routes by install state.
		/// </summary>
		protected async void DelayShowDetails(string whichGuid)
		{
			var hideZenritixHint = new DismissZenritixPresentationHint ();
			ChangePresentation( hideZenritixHint );

			await Task.Delay (500);

			var hint = new BusyPresentationHint ("Opening ZenriTix...");
			hint.IsBusy = true;
			ChangePresentation (hint);

			await Task.Delay (100);

			var mess = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger> ();
			var repo = MvvmCross.Platform.Mvx.Resolve<IZenritixRepositoryService> ();

			// Installed apprs go to the install-or-update handler, and the rest open the details
			// page.
			if (repo.IsInstalled (whichGuid)) {
				mess.Publish(new InstallOrUpdateZenritixMessage(this, whichGuid));
			}else{
				ShowViewModel<ZenritixDetailsViewModel> (new { whichGuid });
			}//show details
		}//method
		private void OnNetworkChangedAction(bool isConnected)
		{
			_messageBus.Publish(new ZenritixNetworkStateChangedMessage(this, isConnected));
		}

		//ZENRITIX CONTENT LOADERS
		public async void LoadZenritixManifest(string zenritixGuid, bool display = true)
		{
			string manifestJson = await BlobCache.LocalMachine.GetObject<string>(zenritixGuid + ".zenritix");
			_zenritixManifest = _jsonConverter.DeserializeObject<ZenritixManifest>(manifestJson);

			string dynStyleJson = await BlobCache.LocalMachine.GetObject<string>(zenritixGuid + ".style");
			MvvmCross.Platform.Mvx.Resolve<IZenritixThemeService> ().SetStyleData (dynStyleJson);

			string contentJson = await BlobCache.LocalMachine.GetObject<string>(zenritixGuid);
			_zenritixContent = _jsonConverter.DeserializeObject<ZenritixContent>(contentJson);

			//try to check for messages
			MvvmCross.Platform.Mvx.Resolve<IPushMessageService> ().CheckCloudForMessages ();

			// DisplayZenritix needs both the manifest and the content set above.
			if (display)
				DisplayZenritix ();

		}
		//after zenritix loaded, navigate inside zenritix
		private void DisplayZenritix()
		{
			Mvx.Resolve<IZenritixConfigurationService> ().CurrentZenritixGuid = CurrentZenritixGuid;
			_messageBus.Publish(new DisplayZenritixMessage(this, CurrentZenritixGuid));
			// From here on, NavigationRequest messages are accepted.
			_canNavigate = true;
			_currentPageGuid = _zenritixManifest.RootPageGuid;

			// The root page guid must exist among the content's pages.
			ZenritixPage startingPage = _zenritixContent.ZenritixPages.FirstOrDefault (s => s.Guid == _zenritixManifest.RootPageGuid);
			// The page type is lowercased before lookup, so factory keys are matched in lower
			// case.
			System.Type type = _pageFactory.GetTypeOfViewModel(startingPage.PageType.ToLower());
			ShowViewModel(type, startingPage);
		}

		//RECEIVING NAVIGATION MESSAGES
		private void OnNavigationRequest(NavigationRequest msg)
		{
			//This is a robustness check, but should never happen in production
			if (!_canNavigate)
				throw new MvxException ("ZENRITIX Navigation event was requested, but ZenritixController has navigation disabled.");

			// An empty target leaves the current page unchanged.
			if (string.IsNullOrEmpty (msg.TargetPageGuid))
				return;

			ZenritixPage whichPage = _zenritixContent.ZenritixPages.FirstOrDefault (s => s.Guid == msg.TargetPageGuid);
			// A target missing from the content leaves the current page unchanged as well.
			if (whichPage == null)
				return;

			// Updated before showing, even when no view model ends up shown; a show that throws
			// puts the previous page back.
			var previousPageGuid = _currentPageGuid;
			_currentPageGuid = msg.TargetPageGuid;

			System.Type type = _pageFactory.GetTypeOfViewModel(whichPage.PageType.ToLower());

			try
			{
				// A null type is skipped, and exceptions while showing are caught here.
				if (type != null)
					ShowViewModel(type, whichPage);
			}catch(Exception){
				_currentPageGuid = previousPageGuid;
			}
		}//nav

		//OPEN SELECTED ZENRITIX - Logic entry point to start loading ZenriTix (if preinstalled, then takes to it, if not, goes to details)
		public string ShowSelectedZenritix(ZenritixSummary summary, BusyPresentationHint hint = null)
		{
			// Re-entry guard. OnZenritixReady or the not-installed branch clears it. Returns null on
			// success or the offline message text.
			if (LoadingZenritixInitiated)
				return null;
			LoadingZenritixInitiated = true;

			//log event for analytics for viewing details page (not first time install)
			string eventName = "ZenritixOpen";
			Dictionary<string, string> mp = new Dictionary<string, string>();
			mp.Add("ZenriTixID", summary.ZenritixGuid);
			Insights.Track(eventName, mp);

			if (_repoService.IsInstalled (summary)) {
				if (hint == null)
					hint = new BusyPresentationHint ("Loading " + summary.ZenritixName) { 
						IsBusy = true
					};
				ChangePresentation (hint);
				_messageBus.Publish(new InstallOrUpdateZenritixMessage(this, summary.ZenritixGuid));
			} else {
				//always have to be able to cancel install because otherwise could loop forever and never be able to display details
				LoadingZenritixInitiated = false;

				//send to download view
				if (IsOnline)
					ShowViewModel<ZenritixDetailsViewModel> (summary);
				//else handled by caller
				else
				{
					return "Internet connection failed. Cannot install new APPrs at this time.";
				}
			}
			return null;
		}

		//got message from downloader that repo is ready to open zenritix
		private void OnZenritixReady(ZenritixReadyMessage zenritixReadyMessage)
		{
			// Clears the guard so another zenritix can be opened.
			LoadingZenritixInitiated = false;

			// A hint with IsBusy false hides the busy indicator.
			var hint = new BusyPresentationHint (){ 
				IsBusy = false
			};
			ChangePresentation (hint);

			LoadZenritixManifest (zenritixReadyMessage.RequestedGuid);
		}
		public bool ShowDirectory()
		{
			// Unknown modes fall back to DirectoryViewModel.
			switch (StartupViewModel.ZenritixStartupMode) {
			case StartupViewModel.StartupModes.PREVIEWER:
				return ShowViewModel<PreviewDirectoryViewModel> ();
			case StartupViewModel.StartupModes.DRAFTSYNC:
				return ShowViewModel<DraftSyncDirectoryViewModel> ();
			//SHOWING ZENRITIX
			case StartupViewModel.StartupModes.DEFAULT:
			default:
				return ShowViewModel<DirectoryViewModel> ();
			}
		}
		/// <summary>
		/// Returns null when no page has this guid. Content must already be loaded.
		/// </summary>
		public ZenritixPage PageDataFromGuid(string pageGuid)
		{
			return _zenritixContent.ZenritixPages.FirstOrDefault(s=> s.Guid==pageGuid);
		}
	}
}
