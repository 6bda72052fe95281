using MvvmCross.Core.ViewModels;
using MelnoVia.Core;

namespace DraftSync.Droid
{
	/// <summary>
	/// The DraftSync head: the CalriRa setup with the DraftSync app.
	/// </summary>
	public class Setup : CalriRa.Droid.Setup
	{
		public Setup (Android.Content.Context applicationContext)
			: base (applicationContext)
		{
		}

		protected override IMvxApplication CreateApp ()
		{
			return new DraftSyncMainApp ();
		}
	}
}
