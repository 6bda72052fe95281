/*
 * MvxAdapter with a settable Header view, which BaseListFragment fills before reattaching the
 * adapter; the constructors pass straight through to MvxAdapter, the last being the one the
 * Xamarin runtime uses to wrap an existing Java object.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
   class HeaderListAdapter : MvxAdapter
   {
      public virtual View Header { get; set; }

      public HeaderListAdapter(Context context) : base(context)
      {
      }

      public HeaderListAdapter (Context context, IMvxAndroidBindingContext bindingContext) : base (context, bindingContext)
      {
      }


      public HeaderListAdapter(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
      {
      }
   }
}
