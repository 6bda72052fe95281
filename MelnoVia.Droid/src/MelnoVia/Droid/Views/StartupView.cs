/*
 * Declares a portrait, splash-themed launch activity with no code of its own; its behavior comes
 * from MvxActivity, and NoHistory keeps it out of the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Views;

namespace MelnoVia.Droid.Views
{
	[Activity(
		Label = "View for StartupViewModel",
		Icon = "@drawable/icon",
		Theme = "@style/Theme.Splash",
		NoHistory = true,
		ScreenOrientation = ScreenOrientation.Portrait)
	]

    public class StartupView : MvxActivity
    {

    }
}
