using Android.App;

namespace MelnoVia.Droid.Views
{
	/// <summary>
	/// Hosts the fragments of the view models that have no activity of their own (login,
	/// directories...) when no BaseActivity is running, for example after StartupView. It has no
	/// view model of its own; CustomPresenter hands it the request once it registers.
	/// </summary>
	[Activity (Label = ""
	          , Theme = "@style/android:Theme.Holo.Light"
	          , LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
	public class FragmentHostView : BaseActivity
	{
	}
}
