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
}
