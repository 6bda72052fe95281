using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using Android.Content;
using MvvmCross.Droid.Platform;
using Android.App;
using MvvmCross.Binding.Droid.BindingContext;
using Android.OS;
using MelnoVia.Core;
using MelnoVia.Core.Services;
using MelnoVia.Core.Interfaces;
using MelnoVia.Droid.Views;
using MvvmCross.Platform.Exceptions;

namespace MelnoVia.Droid.App
{
	public interface ICustomPresenter
	{
		/// <summary>
		/// Lets other code hook into view presentation handled by the custom presenter.
		/// </summary>
		void Register(IPresenterDelegate presenterDelegate);
	}

	public interface IPresenterDelegate
	{
		/// <summary>
		/// The bool result reports whether the delegate handled the request.
		/// </summary>
		bool Show (MvxViewModelRequest request);
		bool ChangePresentation (MvxPresentationHint hint);
	}

	/// <summary>
	/// Hands each request and hint to the registered delegate (the running BaseActivity) first.
	/// What the delegate does not take, or everything while none is registered, goes to the
	/// default presenter: the activity named after the view model. A view model with no activity
	/// of its own is kept for the fragment host, which shows it as soon as it registers.
	/// </summary>
	public class CustomPresenter : MvxAndroidViewPresenter, ICustomPresenter
	{
		private IPresenterDelegate _presenterDelegate;
		private MvxViewModelRequest _pendingRequest;
		private bool _removeFromHistory;

		public void Register (IPresenterDelegate presenterDelegate)
		{
			_presenterDelegate = presenterDelegate;
			if (_presenterDelegate != null && _pendingRequest != null) {
				var request = _pendingRequest;
				_pendingRequest = null;
				_presenterDelegate.Show (request);
			}
		}

		public override void Show (MvxViewModelRequest request)
		{
			// The page of a view model that leaves no history is dropped when the next one is shown.
			var activity = _presenterDelegate as BaseActivity;
			if (activity?.CurrentFragment?.ViewModel is IRemoveFromNavigationHistory && activity.FragmentManager.BackStackEntryCount > 0)
				activity.FragmentManager.PopBackStack ();
			if (_presenterDelegate != null && _presenterDelegate.Show (request))
				return;

			// The activity of a view model that leaves no history is finished when the next one
			// is shown.
			_removeFromHistory = typeof(IRemoveFromNavigationHistory).IsAssignableFrom (request.ViewModelType);
			try {
				base.Show (request);
			} catch (MvxException) {
				_removeFromHistory = false;
				_pendingRequest = request;
				Show (new Intent (Application.Context, typeof(FragmentHostView)));
			}
		}

		protected override void Show (Intent intent)
		{
			if (_removeFromHistory)
				intent.AddFlags (ActivityFlags.NoHistory);
			base.Show (intent);
		}

		public override void ChangePresentation (MvxPresentationHint hint)
		{
			if (_presenterDelegate != null && _presenterDelegate.ChangePresentation (hint))
				return;
			base.ChangePresentation (hint);
		}
	}
}
