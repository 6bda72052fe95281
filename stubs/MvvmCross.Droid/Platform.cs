// Stand-in for MvvmCross 4.x MvvmCross.Droid.Platform (MvvmCross.Droid assembly): the Android setup sequence, the
// process-wide setup singleton and the debug trace. Written from the project's Setup, SplashScreen and landing view.
using System;
using System.Linq;
using Android.Content;
using MvvmCross.Core.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Droid.Platform
{
	/// <summary>
	/// Initialize runs: a fresh IoC container, InitializeFirstChance, the debug trace, the bootstrap actions of the
	/// setup's assembly (plug-ins), the view-model loader, CreateApp and its Initialize, the presenter and the view
	/// dispatcher, InitializeLastChance.
	/// </summary>
	public abstract class MvxAndroidSetup
	{
		protected MvxAndroidSetup(Context applicationContext) { ApplicationContext = applicationContext; }

		public Context ApplicationContext { get; }

		public virtual void Initialize()
		{
			Mvx.Reset();
			InitializeFirstChance();
			Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace());
			new MvxBootstrapRunner().Run(GetType().Assembly);
			Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxDefaultViewModelLoader());
			var app = CreateApp();
			Mvx.RegisterSingleton<IMvxApplication>(app);
			app.Initialize();
			var presenter = CreateViewPresenter();
			Mvx.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
			Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
			var dispatcher = new MvxAndroidViewDispatcher(presenter);
			Mvx.RegisterSingleton<IMvxViewDispatcher>(dispatcher);
			Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(dispatcher);
			InitializeLastChance();
		}

		protected virtual void InitializeFirstChance() { }

		protected virtual IMvxTrace CreateDebugTrace() => new MvxDebugTrace();

		protected abstract IMvxApplication CreateApp();

		protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter();

		protected virtual void InitializeLastChance() { }
	}

	/// <summary>Creates the app's Setup (the MvxAndroidSetup subclass named Setup, preferably the one in the assembly of
	/// the activity that starts the app) once and runs it once.</summary>
	public class MvxAndroidSetupSingleton
	{
		private static readonly object Lock = new object();
		private static MvxAndroidSetupSingleton _instance;
		private readonly Context _applicationContext;
		private bool _initialized;

		private MvxAndroidSetupSingleton(Context applicationContext) { _applicationContext = applicationContext; }

		public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
		{
			lock (Lock) return _instance ?? (_instance = new MvxAndroidSetupSingleton(applicationContext));
		}

		/// <summary>Forgets the singleton, so that the next EnsureInitialized runs a new Setup (for tests).</summary>
		public static void ClearSingleton() { lock (Lock) _instance = null; }

		public void EnsureInitialized()
		{
			lock (Lock)
			{
				if (_initialized) return;
				_initialized = true;
			}
			var head = Android.App.AndroidHost.CurrentActivity?.GetType().Assembly;
			var setupType = MvxViewTypes.LoadedTypes(typeof(MvxAndroidSetup)).Where(t => t.Name == "Setup" && t.GetConstructor(new[] { typeof(Context) }) != null).OrderBy(t => t.Assembly != head).FirstOrDefault()
				?? throw new MvxException("Could not find a Setup class (an MvxAndroidSetup with a Context constructor) in the loaded assemblies");
			((MvxAndroidSetup)Activator.CreateInstance(setupType, _applicationContext)).Initialize();
		}
	}

	public class MvxDebugTrace : IMvxTrace
	{
		public void Trace(MvxTraceLevel level, string tag, string message)
			=> System.Diagnostics.Debug.WriteLine(tag + ":" + level + ":" + message);
	}
}
