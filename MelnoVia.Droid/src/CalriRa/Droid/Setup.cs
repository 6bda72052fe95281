/*
 * Configures MvvmCross startup for the Android app. It builds the custom view presenter and
 * registers the platform services in the IoC container during first chance. It then creates the
 * core application object, and in last chance adds the font, external and push-messaging services.
 * The order of registrations matters, because some services are built from services resolved
 * earlier in the same method.
 */
using Android.App;
using Android.Gms.Common;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Platform;
using MelnoVia.Core;
using MelnoVia.Core.Services;
using MelnoVia.Core.Interfaces;
using MelnoVia.Droid.Services;
using MelnoVia.Droid.App;
using SharedProject.Droid.Services;

namespace CalriRa.Droid
{
	public class Setup : MvxAndroidSetup
	{
		protected override IMvxAndroidViewPresenter CreateViewPresenter ()
		{
			var customPresenter = new CustomPresenter();
			// Registered under its interface so activities can resolve it and register themselves
			// as its presentation delegate.
			Mvx.RegisterSingleton<ICustomPresenter> (customPresenter);
			return customPresenter;
		}

		public Setup (Android.Content.Context applicationContext)
			: base (applicationContext)
		{
		}

		protected override void InitializeFirstChance ()
		{
			Mvx.RegisterSingleton<IFontService> (Mvx.IocConstruct<DroidFontService> ());
			base.InitializeFirstChance ();
			Mvx.ConstructAndRegisterSingleton<IZenritixSetupService, DroidZenritixSetupService> ();
			// The setup service must already be registered by the line above, because it is
			// resolved here to build the path service.
			Mvx.RegisterSingleton<IZenritixPathService> (new DroidZenritixPathService (this.ApplicationContext, Mvx.Resolve<IZenritixSetupService> ()));
			Mvx.RegisterSingleton<IZenritixSharingService> (new DroidZenritixSharingService ());
			Mvx.ConstructAndRegisterSingleton<IZenritixNetworkService, DroidZenritixNetworkService> ();
			Mvx.ConstructAndRegisterSingleton<IZenritixLocationService, DroidZenritixLocationService> ();
			// initialize ZenritixSql
			Mvx.ConstructAndRegisterSingleton<IZenritixSql, DroidZenritixSqlService> ();
			// Extraction runs here, after the path and SQL services are registered, so the
			// preinstalled data is in place while setup is still in first chance.
			Mvx.Resolve<IZenritixPathService> ().ExtractNativePreinstallData ();
			Akavache.BlobCache.ApplicationName = "ZENRITIX";
		}

		/// <summary>
		/// Creates the app once the MVVM stuff is initialized
		/// </summary>
		/// <returns>The app.</returns>
		protected override IMvxApplication CreateApp ()
		{
			return new ZenritixMainApp ();
		}

		protected override IMvxTrace CreateDebugTrace ()
		{
			return new MvxDebugTrace ();
		}
		
		/// <summary>
		/// Initializes the last chance.
		/// </summary>
		protected override void InitializeLastChance ()
		{
			base.InitializeLastChance ();
			Mvx.ConstructAndRegisterSingleton<IFontService, DroidFontService> ();
			Mvx.RegisterSingleton<IZenritixExternalService> (new DroidZenritixExternalService ());
			// Called last so every service registered above already exists when push messages are
			// hooked to the message bus.
			MelnoVia.Droid.App.GcmService.RegisterWithMessageBus();
		}
	}
}
