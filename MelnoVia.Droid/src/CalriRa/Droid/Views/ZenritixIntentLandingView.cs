using System;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using Android.Net;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Views;
using Xamarin;
using MelnoVia.Core.ViewModels;
using MelnoVia.Droid.App;

namespace CalriRa.Droid.Views {
	[Activity (Label = "@string/ApplicationName"
	          , Icon = "@drawable/icon"
	          , Theme = "@style/android:Theme.Holo.Light"
	          , LaunchMode = Android.Content.PM.LaunchMode.SingleTask
	          , NoHistory = true
	          , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	[IntentFilter(new [] { Intent.ActionView, Intent.ActionSend},
		Categories=new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
		DataScheme="http",
		DataHost="www.sharelink.example",
		DataPathPrefix="/home/share/")]

	/// <summary>
	/// IntentLandingView (launched via deep link) and act as central routing point for the various intent scenarios.
	/// </summary>
	public class ZenritixIntentLandingView : MvxActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.SplashScreen);

			// Ensure that we're initialized (Really only needed for debugging)
			MvxAndroidSetupSingleton.EnsureSingletonAvailable (ApplicationContext).EnsureInitialized ();

			// Initialize Xamarin Insights
			var trackingKey = Mvx.Resolve<IZenritixSetupService>().TrackingKey;
			if(!Insights.IsInitialized){
				Insights.Initialize (trackingKey, this.ApplicationContext);
			}

			MelnoVia.Droid.App.GcmService.Register(this);

			// Extract a possible original came in (Add to preferences)
			if (Intent != null) {
				string prefsKey = null;
				if (!string.IsNullOrEmpty(this.Intent.DataString)) {
					// For a link under /home/share/, the key is the last path segment, e.g.
					// /home/share/abc123 gives abc123.
					prefsKey = Android.Net.Uri.Parse(this.Intent.DataString).LastPathSegment;
				} else if (this.Intent.HasExtra("prefsKey")) {
					prefsKey = this.Intent.GetStringExtra ("prefsKey");
				}
				// An empty or missing key leaves any previously stored key untouched.
				if (!string.IsNullOrEmpty (prefsKey)) {
					this.GetSharedPreferences (this.PackageName, FileCreationMode.Private)
						.Edit ()
						.PutString ("prefsKey", prefsKey)
						.Commit (); 
				}
			}
			
			// When the app is already running, the key stored above is all that is needed; install
			// and start are skipped.
			if (SplashScreen.Started) {
				Finish ();
				return;
			}
			
			// Ensure downloader singleton is primed and constructed
			Mvx.Resolve<IZenritixDownloaderService> ();
			var repoService = Mvx.Resolve<IZenritixRepositoryService> ();
			var setupService = Mvx.Resolve<IZenritixSetupService>();
			
			// Request Core framework to update the native Zenritix if installed, or else preinstall it
			if(repoService.IsInstalled (setupService.CalriRaGuid)) {
				Mvx.Resolve<IMvxMessenger>()
					.Publish<InstallOrUpdateZenritixMessage>(new InstallOrUpdateZenritixMessage(this, setupService.CalriRaGuid));
			
			} else {
				Mvx.Resolve<IMvxMessenger>()
				.Publish<NativePreinstallMessage>(new NativePreinstallMessage(this, setupService.CalriRaGuid, setupService.CalriRaBaselineVersion, setupService.CalriRaProfile));
			}

			// Start Native Zenritix
			StartActivity(new Intent(this, typeof(NativeStartupView)));
		}
	}
}
