/*
 * Drives the side menu for the ZenriTix currently displayed. The constructor subscribes to
 * DisplayZenritixMessage on the messenger. Each message reloads the current summary from
 * IZenritixConfigurationService and reads the liked flag from the repository. Assigning the
 * summary runs BuildMenus, which builds icon-and-caption commands trimmed by the layout flags set
 * in the constructor. Those commands navigate through MvvmCross, change presentation with hints,
 * publish NavigationRequest messages, or share, and several record analytics through Insights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.Services;
using MelnoVia.Core.Services.AkavacheBlob;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Util;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using Xamarin;

namespace MelnoVia.Core.ViewModels
{
    /// <summary>
    /// Side menu for the running ZenriTix. Receiving a DisplayZenritixMessage reloads the current summary,
    /// and assigning SummaryToDisplay rebuilds MenuItems.
    /// </summary>
    public class ZenritixFlyoutViewModel : MvxViewModel
    {
        /// <summary>
        /// BuildMenus replaces the list as a whole rather than editing it in place, so this change
        /// notification is what tells bound views to refresh.
        /// </summary>
        private List<IconAndNameCommand> _menuItems;
        public List<IconAndNameCommand> MenuItems { get { return _menuItems; } set { _menuItems = value; RaisePropertyChanged(() => MenuItems); } }


        private bool _useNativeAppLayout;
        /// <summary>
        /// Returns true whenever UseDraftSyncAppLayout is true, whatever value was stored, which is
        /// why BuildMenus tests DraftSync first.
        /// </summary>
        public bool UseNativeAppLayout { get { return _useNativeAppLayout || (UseDraftSyncAppLayout); } protected set { _useNativeAppLayout = value; } }

        public bool UseDraftSyncAppLayout { get; protected set; }

        protected ZenritixSummary _summaryToDisplay;
        /// <summary>
        /// Every assignment rebuilds the menu from this summary's guid. RefreshCurrentZenritix
        /// refuses a null summary before assigning.
        /// </summary>
        public ZenritixSummary SummaryToDisplay { get { return _summaryToDisplay; } set { _summaryToDisplay = value; RaisePropertyChanged(() => SummaryToDisplay); BuildMenus();} }

        IZenritixRepositoryService _repositoryService;
        ZenritixDownloaderService _downloadService;

        IPushMessageService _pushService;

        /// <summary>
        /// Serves both as the Share caption and as the key the DraftSync branch of BuildMenus
        /// filters on, so the two stay in step.
        /// </summary>
        private readonly string _nameOfShareButton = "Share";

        public ZenritixFlyoutViewModel(IZenritixRepositoryService repositoryService, IZenritixDownloaderService downloadService, IMvxMessenger messageBus, IPushMessageService pushService,IZenritixSetupService setupService)
        {
            _messageBus = messageBus;
            _repositoryService = repositoryService;
            // If the injected service is not an ZenritixDownloaderService this field is null, and
            // DoShare then falls back to sharing without an icon.
            _downloadService = downloadService as ZenritixDownloaderService;
            _pushService = pushService;
            // The token is kept in a field because MvvmCross messenger subscriptions are held
            // weakly by default and end once the token is collected.
            _subTokenRefresh = _messageBus.Subscribe<DisplayZenritixMessage>(OnZenritixDisplay);

            UseNativeAppLayout = setupService.IsNative;
            // Computed once at construction from the static startup mode, so a later mode change
            // does not alter the layout flags.
            UseDraftSyncAppLayout = StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DRAFTSYNC;

            LikeCommand = new MvxCommand(DoLikeCommand);
        }

        private IMvxMessenger _messageBus;
        private readonly MvxSubscriptionToken _subTokenRefresh;

        private void OnZenritixDisplay(DisplayZenritixMessage obj)
        {
            // If there is no current summary this throws MvxException, and IsLiked below is not
            // updated.
            RefreshCurrentZenritix();

            // The liked state is read from the repository for the requested guid, which may differ
            // from the summary that RefreshCurrentZenritix just loaded.
            bool isLiked = _repositoryService.GetIsLiked(obj.RequestedGuid);

            IsLiked = isLiked;
        }

        public IMvxCommand LikeCommand { get; set; }


        private bool _isLiked;
        public bool IsLiked { get { return _isLiked; } set { _isLiked = value; RaisePropertyChanged(() => IsLiked); } }

        private async void DoShare()
        {
            var setup = (Mvx.Resolve<IZenritixSetupService>());
            string shareUrl = string.Format("http://www.{0}/{1}", setup.IsNative ? "mobile-share.example" : "web-share.example/home/share", _summaryToDisplay.ZenritixGuid);

            // track the analytics!!!
            Insights.Track("SharedZenriTix", new Dictionary<string, string>() { { "ZenriTixID", _summaryToDisplay.ZenritixGuid },{ "ShareUrl", shareUrl }}); 

            var shareService = Mvx.GetSingleton<IZenritixSharingService>();
            // Nothing is shared when no sharing service is returned, although the analytics event
            // above has already been tracked.
            if (shareService != null)
            {

                Splat.IBitmap iconBitmap = null;
                try
                {
                    // Any exception while loading the icon is swallowed, and the share goes ahead
                    // with a null bitmap.
                    iconBitmap = await _downloadService.LoadImageAsync(_summaryToDisplay.IconGuid);

                }
                catch (Exception)
                {
                    iconBitmap = null;
                }

                string subject = string.Format("Try this great {0}: {1}!", setup.IsNative ? "app" : "ZenriTix", _summaryToDisplay.ZenritixName);
                // Both templates put the name in {0} and the description in {1}; only the wording
                // differs between native and non-native.
                string body = string.Format(setup.IsNative ? "The App \"{0}\" has been shared with you.\n\n {1} \n\n Click this link to get it for free now!\n\n" : "MelnoVia \"{0}\" has been shared with you.\n\n {1} \n\n Click the link to get this free ZenriTix on your phone now!\n\n", _summaryToDisplay.ZenritixName, _summaryToDisplay.ZenritixDescription);

                shareService.Share(ZenritixShareFlags.Default,
                                    subject, body,
                                    new Uri(shareUrl),
                                    iconBitmap);
            }

        }

        private void ReportZenritix()
        {
            Insights.Track("ReportedZenriTix", new Dictionary<string, string>() {{ "ZenriTixID", _summaryToDisplay.ZenritixGuid }});
            // MvvmCross passes the anonymous object's whichZenritixGuid property to the matching
            // Init parameter of the target view model.
            ShowViewModel<ReportZenritixViewModel>(new { whichZenritixGuid = _summaryToDisplay.ZenritixGuid });
        }


        /// <summary>
        /// Public so callers other than the message handler can refresh. It reads whatever summary
        /// the configuration service holds at that moment.
        /// </summary>
        public void RefreshCurrentZenritix()
        {
            var summary = Mvx.Resolve<IZenritixConfigurationService>().CurrentZenritixSummary;
            if (summary == null)
                throw new MvvmCross.Platform.Exceptions.MvxException("ZenriTix flyout menu - cannot get summary for current zenritix!");

            SummaryToDisplay = summary;  //<-- will rebuild the buttons and representing ZenriTix
        }

        private void DoLikeCommand()
        {
            // toggle the liked state of the current ZenriTix
            bool newLikeState = !_repositoryService.GetIsLiked(_summaryToDisplay.ZenritixGuid);
            Insights.Track("LikedZenriTix", new Dictionary<string, string>() { { "ZenriTixID", _summaryToDisplay.ZenritixGuid }, { "IsLiked", newLikeState.ToString() } });

            // The new state is based on the stored value rather than on IsLiked, so the toggle
            // follows the repository even if the bound property is out of date. It is persisted
            // before IsLiked is raised, so analytics, storage and UI carry the same value.
            _repositoryService.SetIsLiked(_summaryToDisplay.ZenritixGuid, newLikeState);
            IsLiked = newLikeState;
        }

        private void DoMessages()
        {
            var sharedController = Mvx.GetSingleton<ZenritixController>();
            // The guid comes from ZenritixController rather than SummaryToDisplay, so it follows
            // the controller's current ZenriTix.
            this.ShowViewModel<PushMessagesViewModel>(new { whichZenritixGuid = sharedController.CurrentZenritixGuid });
        }

        private void DoZenritixHome()
        {
            // Home and Exit only send presentation hints, and what happens next is up to the
            // active presenter.
            var hint = new NavigateToRootPresentationHint();
            ChangePresentation(hint);
        }

        private void DoExitZenritix()
        {
            var hint = new DismissZenritixPresentationHint();
            ChangePresentation(hint);
        }

        private void TabNavigateRequest(string destinationPage)
        {
            var nrMessage = new MelnoVia.Core.Messages.NavigationRequest(this, destinationPage);
            // Tab buttons navigate by message: whichever subscriber handles NavigationRequest
            // performs the change to destinationPage.
            _messageBus.Publish(nrMessage);
        }

        /// <summary>
        /// Menu order is Messages, Home, tab items, Share, Exit, then Report (DEFAULT only). The
        /// trimming and the insert below depend on this order.
        /// </summary>
        private void BuildMenus()
        {
            // Also supplies the tab list used further down.
            var sharedController = Mvx.GetSingleton<ZenritixController>();
            string guid = SummaryToDisplay.ZenritixGuid;
            // show new messages
            bool bMessagesForCurrentZenritix = _pushService.HasUnreadMessages(guid);

            // make a new quick nav buttons
            List<IconAndNameCommand> newQuickNav = new List<IconAndNameCommand>();
            // Caption and icon reflect unread messages when the menu is built, and they change
            // only on the next rebuild.
            newQuickNav.Add(new IconAndNameCommand() { ClickCommand = new MvxCommand(this.DoMessages), IconCaption = bMessagesForCurrentZenritix ? "New Messages" : "No New Messages", IconPath = bMessagesForCurrentZenritix ? "drawer_icon_message_new.png" : "drawer_icon_message.png" });
            newQuickNav.Add(new IconAndNameCommand() { ClickCommand = new MvxCommand(this.DoZenritixHome), IconCaption = "Home", IconPath = "drawer_icon_home.png" });
            newQuickNav.Add(new IconAndNameCommand() { ClickCommand = new MvxCommand(this.DoShare), IconCaption = _nameOfShareButton, IconPath = "drawer_icon_share.png" });
            // The caption tells a normal run from a preview by the startup mode.
            newQuickNav.Add(new IconAndNameCommand() { ClickCommand = new MvxCommand(this.DoExitZenritix), IconCaption = (StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DEFAULT) ? "Exit this ZenriTix" : "Exit this preview", IconPath = "drawer_icon_exit.png" });

            // Report exists only in DEFAULT mode, so a native DEFAULT list has 5 entries and any
            // other mode has 4.
            if (StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DEFAULT)
                newQuickNav.Add(new IconAndNameCommand() { ClickCommand = new MvxCommand(this.ReportZenritix), IconCaption = "Report", IconPath = "drawer_icon_report.png" });

            // if we are native we need to show less in the side menu
            if (UseDraftSyncAppLayout)
            {
                // Removes only Share, leaving Messages, Home and Exit. When the mode is still
                // DRAFTSYNC, the 4 entries become 3.
                newQuickNav = newQuickNav.Where(ian => ian.IconCaption != _nameOfShareButton).Select(ian => ian).ToList();
            }
            else if(UseNativeAppLayout)
            {
                // Drops the last two entries. In DEFAULT this removes Exit and Report, giving 3 of
                // 5. Otherwise it removes Share and Exit, giving 2 of 4.
                newQuickNav = newQuickNav.Take(newQuickNav.Count() - 2).ToList();
            }
                
            // make nav buttons for tabs
            var navTabs = from theIcon in sharedController.TabsForCurrentZenritix
                          select new IconAndNameCommand()
                          {
                              // Each button captures its own tab item and sends that item's
                              // LinkedTo value when clicked.
                              ClickCommand = new MvxCommand(() => { TabNavigateRequest(theIcon.LinkedTo); }),
                              IconCaption = theIcon.ItemText,
                              IconPath = theIcon.ImageGuid
                          } ;

            // The deferred tab query is enumerated here. Index 2 places the tabs after Messages
            // and Home, and in the two-entry native case that is the end of the list. With two
            // tabs in DEFAULT mode and no native layout, the result is Messages, Home, Tab, Tab,
            // Share, Exit, Report.
            newQuickNav.InsertRange(2, navTabs); 
            this.MenuItems = newQuickNav;
        }
    }
}
