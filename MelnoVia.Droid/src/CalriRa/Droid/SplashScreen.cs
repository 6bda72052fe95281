/*
 * Launcher activity that shows the splash layout while MvvmCross starts. It flags the app as
 * started and registers for push messages. After creation it initializes Insights with the
 * tracking key from the setup service.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Droid.Views;

using MelnoVia.Core;
using MelnoVia.Core.Services;
using MelnoVia.Droid.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Android.Content;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MvvmCross.Droid.Platform;
using Xamarin;


namespace CalriRa.Droid
{
	[Activity(Label = "CalriRa.Droid"
	          , MainLauncher = true
	          , Icon = "@drawable/icon"
	          , Theme = "@style/Theme.Splash"
	          , NoHistory = true
	          , ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreen : MvxSplashScreenActivity
	{
		/// <summary>
		/// Set when the splash activity is created; ZenritixIntentLandingView checks it and simply
		/// finishes when the app is already running.
		/// </summary>
		public static bool Started;

		public SplashScreen ()
			: base (Resource.Layout.SplashScreen)
		{
		}

		protected override void OnCreate (Bundle bundle)
		{
			Started = true;
			base.OnCreate (bundle);
			MelnoVia.Droid.App.GcmService.Register (this);
		}

		protected override void OnPostCreate (Bundle savedInstanceState)
		{
			base.OnPostCreate (savedInstanceState);

			// Initialize Xamarin Insights
			var trackingKey = Mvx.Resolve<IZenritixSetupService> ().TrackingKey;
			// Guarded because the intent landing view may already have initialized Insights.
			if (!Insights.IsInitialized) {
				Insights.Initialize (trackingKey, this.ApplicationContext);
			}
		}
	}
}
