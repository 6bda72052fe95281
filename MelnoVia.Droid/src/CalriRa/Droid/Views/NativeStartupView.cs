/*
 * Single-task activity that ZenritixIntentLandingView starts to run the native app; all of its
 * behaviour comes from BaseActivity.
 */
using Android.App;
using Android.OS;
using MelnoVia.Droid.Services;
using MelnoVia.Droid.Views;

namespace CalriRa.Droid.Views
{
	[Activity (Label = ""
	          , MainLauncher = false
	          , Theme = "@style/android:Theme.Holo.Light"
	          , LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]

	/// <summary>
	/// Native startup view.
	/// </summary>
	public class NativeStartupView : BaseActivity
	{
	}
}
