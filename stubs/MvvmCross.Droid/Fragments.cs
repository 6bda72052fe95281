// Stand-in for MvvmCross 4.x MvvmCross.Droid.FullFragging (fragments on Android.App.Fragment): MvxFragment and
// MvxDialogFragment with a view model and a binding context, and the library's Resource mirror that the app's
// Resource.Designer.cs sets. Written from the project's fragments.
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;

namespace MvvmCross.Droid.FullFragging.Fragments
{
	/// <summary>Binds what it inflates (this.BindingInflate) to its ViewModel, through its activity's inflater; the
	/// bindings end with its view.</summary>
	public class MvxFragment : Fragment, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
	{
		public MvxFragment() { BindingContext = new MvxAndroidBindingContext(this); }
		protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = new MvxAndroidBindingContext(this); }

		public IMvxBindingContext BindingContext { get; set; }
		public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }
		public virtual IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }
		LayoutInflater IMvxLayoutInflaterHolder.LayoutInflater => Activity.LayoutInflater;

		public override void OnDestroyView()
		{
			BindingContext.ClearAllBindings();
			base.OnDestroyView();
		}
	}

	public class MvxDialogFragment : DialogFragment, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
	{
		public MvxDialogFragment() { BindingContext = new MvxAndroidBindingContext(this); }
		protected MvxDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = new MvxAndroidBindingContext(this); }

		public IMvxBindingContext BindingContext { get; set; }
		public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }
		public virtual IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }
		LayoutInflater IMvxLayoutInflaterHolder.LayoutInflater => Activity.LayoutInflater;

		public override void OnDestroyView()
		{
			BindingContext.ClearAllBindings();
			base.OnDestroyView();
		}
	}
}

namespace MvvmCross.Droid.FullFragging
{
	/// <summary>The library's resource ids: the same fields as MvvmCross.Binding.Droid.Resource (set by the app's
	/// Resource.UpdateIdValues()), reached through this class's name.</summary>
	public class Resource : MvvmCross.Binding.Droid.Resource
	{
	}
}
