// Stand-in for MvvmCross 4.x MvvmCross.Droid.Views (MvvmCross.Droid assembly): MvxActivity with its view model
// and binding context, the splash screen that runs the setup and then the app start, the default Android view
// presenter (view model to activity by name) and the view dispatcher on the Android main thread.
// Written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Droid.Views
{
	public interface IMvxAndroidViewPresenter : IMvxViewPresenter { }

	/// <summary>
	/// Shows a view model in the activity named after it (XViewModel in XView), started with an explicit intent whose
	/// extra keys the request; a close hint finishes the activity showing that view model; other hints are ignored.
	/// </summary>
	public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
	{
		public virtual void Show(MvxViewModelRequest request)
		{
			var viewType = MvxViewTypes.ActivityFor(request.ViewModelType)
				?? throw new MvxException("View Type not found for " + request.ViewModelType);
			var intent = new Intent(Application.Context, viewType);
			intent.PutExtra(MvxViewTypes.LaunchDataKey, MvxViewTypes.Keep(request));
			Show(intent);
		}

		protected virtual void Show(Intent intent) => Application.Context.StartActivity(intent);

		public virtual void ChangePresentation(MvxPresentationHint hint)
		{
			if (hint is MvxClosePresentationHint close)
				Close(close.ViewModelToClose);
		}

		public virtual void Close(IMvxViewModel viewModel)
		{
			var activity = AndroidHost.Activities.OfType<MvxActivity>().LastOrDefault(a => a.ViewModel == viewModel && !a.IsFinishing);
			activity?.Finish();
		}
	}

	/// <summary>Runs work on the Android main thread (inline when already there) and hands navigation to the presenter.</summary>
	public class MvxAndroidViewDispatcher : IMvxViewDispatcher
	{
		private readonly IMvxAndroidViewPresenter _presenter;

		public MvxAndroidViewDispatcher(IMvxAndroidViewPresenter presenter) { _presenter = presenter; }

		public bool RequestMainThreadAction(Action action)
		{
			if (AndroidHost.IsMainThread) action(); else Application.SynchronizationContext.Post(_ => action(), null);
			return true;
		}

		public bool ShowViewModel(MvxViewModelRequest request) => RequestMainThreadAction(() => _presenter.Show(request));

		public bool ChangePresentation(MvxPresentationHint hint) => RequestMainThreadAction(() => _presenter.ChangePresentation(hint));
	}

	/// <summary>The view/view-model name convention (XView shows XViewModel) and the requests travelling in intents.</summary>
	internal static class MvxViewTypes
	{
		public const string LaunchDataKey = "MvxLaunchData";
		private static readonly Dictionary<string, MvxViewModelRequest> Requests = new Dictionary<string, MvxViewModelRequest>();

		public static string Keep(MvxViewModelRequest request)
		{
			var key = Guid.NewGuid().ToString("N");
			lock (Requests) Requests[key] = request;
			return key;
		}

		public static MvxViewModelRequest Take(Intent intent)
		{
			var key = intent?.GetStringExtra(LaunchDataKey);
			lock (Requests) return key != null && Requests.Remove(key, out var request) ? request : null;
		}

		public static string ViewModelName(Type viewType)
		{
			var name = viewType.Name;
			return (name.EndsWith("View", StringComparison.Ordinal) ? name.Substring(0, name.Length - 4) : name) + "ViewModel";
		}

		private static readonly Dictionary<Type, List<Type>> TypeCache = new Dictionary<Type, List<Type>>();
		private static int _assemblyCount;

		/// <summary>The concrete classes of the loaded assemblies that are baseType, found again when assemblies load.</summary>
		public static List<Type> LoadedTypes(Type baseType)
		{
			lock (TypeCache)
			{
				var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
				if (assemblies.Length != _assemblyCount) { TypeCache.Clear(); _assemblyCount = assemblies.Length; }
				if (TypeCache.TryGetValue(baseType, out var types)) return types;
				return TypeCache[baseType] = assemblies
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.Where(t => t.IsClass && !t.IsAbstract && baseType.IsAssignableFrom(t)).ToList();
			}
		}

		public static Type ActivityFor(Type viewModelType)
			=> LoadedTypes(typeof(Activity)).FirstOrDefault(t => ViewModelName(t) == viewModelType.Name);

		public static Type ViewModelFor(Type viewType)
			=> LoadedTypes(typeof(IMvxViewModel)).FirstOrDefault(t => t.Name == ViewModelName(viewType));
	}

	/// <summary>
	/// Its view model comes from the request that launched it, or, started by a plain intent, is built from the view
	/// model type named after the activity (none if there is no such type). SetContentView binds the layout to it.
	/// </summary>
	public class MvxActivity : Activity, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
	{
		protected MvxActivity() { BindingContext = new MvxAndroidBindingContext(this); }

		protected MvxActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = new MvxAndroidBindingContext(this); }

		public IMvxBindingContext BindingContext { get; set; }
		public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }
		public IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }

		public new void SetContentView(int layoutResId) => SetContentView(this.BindingInflate(layoutResId, null));

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
			if (ViewModel != null) return;
			var request = MvxViewTypes.Take(Intent);
			if (request == null)
			{
				var viewModelType = MvxViewTypes.ViewModelFor(GetType());
				if (viewModelType == null) return;
				request = MvxViewModelRequest.GetDefaultRequest(viewModelType);
			}
			ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
		}

		protected override void OnDestroy()
		{
			BindingContext.ClearAllBindings();
			base.OnDestroy();
		}
	}

	/// <summary>Shows its layout, makes sure the setup has run, then starts the app (IMvxAppStart).</summary>
	public abstract class MvxSplashScreenActivity : MvxActivity
	{
		private readonly int _resourceId;

		protected MvxSplashScreenActivity(int resourceId) { _resourceId = resourceId; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(_resourceId);
			Mvx.Resolve<IMvxAppStart>().Start();
		}
	}
}
