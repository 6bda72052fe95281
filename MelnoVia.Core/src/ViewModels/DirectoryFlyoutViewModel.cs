/*
 * Builds the side-drawer menu and runs the actions behind its entries: sending feedback, sharing,
 * opening the tutorial and signing out. The constructor reads StartupViewModel.ZenritixStartupMode
 * once and uses it to choose captions and the middle menu entry. DoShare and DoSignout read the
 * mode again each time they run. Each entry is an IconAndNameCommand whose MvxCommand calls one of
 * the private action methods. Failures to open the email composer go to OnError.
 */
using System;
using System.Collections.Generic;

using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

using MvvmCross.Plugins.Email;
using MvvmCross.Plugins.Messenger;

using MelnoVia.Core.Services;

using MelnoVia.Core.Util;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;

using MelnoVia.Core.Interfaces;
using MvvmCross.Platform.Platform;
using Splat;


namespace MelnoVia.Core.ViewModels
{
	public class DirectoryFlyoutViewModel : ZenritixViewModelCanError
	{
        /// <summary>
        /// The headline is a fixed string and does not change with the startup mode.
        /// </summary>
        public string HeadlineText
        {
            get
            {
                return "Draft Sync - Your custom apps";
            }
        }
		List<IconAndNameCommand> _menuItems;
		public List<IconAndNameCommand> MenuItems
		{
			get { return _menuItems; }
			set { 
				_menuItems = value;
				RaisePropertyChanged (() => MenuItems);
			}
		}

		/// <summary>
		/// Records an analytics event, then opens the mail composer on the main thread. It passes
		/// no CC address and a plain-text body, because isHtml is false.
		/// </summary>
		private void SendFeedback()
		{
			Xamarin.Insights.Track("SendFeedback");
			IMvxComposeEmailTask task = Mvx.Resolve<IMvxComposeEmailTask> ();

			try{
				InvokeOnMainThread (() => 
					{
						task.ComposeEmail ("feedback@draftreview.example", null,
							"Feedback about DraftSync", "We love feedback! Please add your comments here:", false);
					});
			}catch(Exception) {
				// Any exception raised by this block is shown to the user as an error-level
				// message about email setup.
				OnError.Invoke(Level.Error,"Cannot send email. Please make sure an email account is set up and configured on this device.");
			}
		}

		/// <summary>
		/// The link and caption both depend on the startup mode, and the icon comes from the "Icon"
		/// resource. The share runs only when a sharing service singleton is returned.
		/// </summary>
		private void DoShare()
		{
			Xamarin.Insights.Track("DoShareZenriTix");
            var sharingService = Mvx.GetSingleton<IZenritixSharingService>();
            Mvx.GetSingleton<IZenritixDownloaderService>();
			if (null != sharingService)
			{
                var url = StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DRAFTSYNC ?
                               "http://draftreview.example" : "http://www.makeyourown.example";
                // Reading .Result waits for the bitmap load to finish before the share call.
                var icon = BitmapLoader.Current.LoadFromResource("Icon", null, null).Result;
                string caption = StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DRAFTSYNC ?
                    "Use Draft Sync to review our apps - download for free and login to review!" : "You can make your own app with ZenriTix! Try it for free now!";
				sharingService.Share(ZenritixShareFlags.Default, "Try it now" , caption, new Uri (url), icon);
			}
		}

		private void DoTutorial()
		{
			ShowViewModel<ZenritixTutorialViewModel> ();;
		}

		/// <summary>
		/// Publishes a sign-out request on the messenger before navigating. The PREVIEWER mode goes
		/// to LoginViewModel and every other mode goes to DSLoginViewModel.
		/// </summary>
		private void DoSignout()
		{
            Mvx.Resolve<IMvxMessenger>().Publish<LoginStateMessage>(new LoginStateMessage(this, ProfileManager.LoginState.SIGNOUTREQUEST));

            if (StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.PREVIEWER)
            {
                ShowViewModel<LoginViewModel>(); ;
            }
            else
            {
                ShowViewModel<DSLoginViewModel>(); 
            }
		}

		public DirectoryFlyoutViewModel()
		{
			// The list starts as Feedback then Share. The insert at index 1 below puts the
			// mode-specific entry between them, giving Feedback, Tutorial or Sign Out, then Share.
			MenuItems = new List<IconAndNameCommand> {
				new IconAndNameCommand 
				{ 
						ClickCommand = new MvxCommand (() => SendFeedback ()), 
						IconCaption = "Feedback", 
						IconPath = "drawer_icon_message"
				},
				new IconAndNameCommand
				{ 
						ClickCommand = new MvxCommand (() => DoShare ()), 
						IconCaption = (StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DRAFTSYNC) ? 
                                        "Share DraftSync" : "Share ZenriTix", 
						IconPath = "drawer_icon_share"
				}
			};

            // The tutorial entry appears only in PREVIEWER mode, and the sign-out entry appears in
            // every other mode.
            if (StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.PREVIEWER)
            {
                MenuItems.Insert(1, new IconAndNameCommand
                {
                    ClickCommand = new MvxCommand(() => DoTutorial()),
                    IconCaption = "Tutorial",
                    IconPath = "drawer_icon_tutorial"
                });
            }else{
                MenuItems.Insert(1, new IconAndNameCommand
                {
                    ClickCommand = new MvxCommand(() => DoSignout()),
                    IconCaption = "Sign Out",
                    IconPath = "drawer_icon_signout"
                });
            }

		}
	}
}
