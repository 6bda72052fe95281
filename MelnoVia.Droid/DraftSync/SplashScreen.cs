/*
 * The DraftSync launcher activity: portrait, splash theme and kept out of history, with all
 * behaviour from the CalriRa base.
 */
using Android.App;
using Android.Content.PM;

namespace DraftSync.Droid
{
	[Activity(Label = "DraftSync"
	          , MainLauncher = true
	          , Icon = "@drawable/icon"
	          , Theme = "@style/Theme.Splash"
	          , NoHistory = true
	          , ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreen : CalriRa.Droid.SplashScreen
	{
	}
}
