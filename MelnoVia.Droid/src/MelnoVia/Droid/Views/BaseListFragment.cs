/*
 * Marks pages as list pages and, on each start, puts a header view built from the view model's
 * header config at the top of the list before the base start logic runs. AddHeaderToList installs
 * a HeaderListAdapter if the list uses another adapter. GetHeaderView returns null when there is
 * no header style or no positive height, which leaves the list as it was.
 */
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.FullFragging.Fragments;


using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
   public abstract class BaseListFragment : BaseFragment
   {
      protected BaseListFragment ()
      {
         IsListPage = true;
      }

      protected abstract MvxListView List { get; set; }

      /// <summary>
      /// Replacing another adapter with a new HeaderListAdapter drops items bound to the old one.
      /// After Header is set, the adapter is detached and reattached with its items reassigned, so
      /// the list rebuilds with the header in place.
      /// </summary>
      protected virtual void AddHeaderToList(MvxListView list)
      {
         var hlAdapter = list.Adapter as HeaderListAdapter;
         if (hlAdapter == null)
         {
            hlAdapter = new HeaderListAdapter(Activity, BindingContext as IMvxAndroidBindingContext);
            list.Adapter = hlAdapter;
         }

         var header = GetHeaderView();
         if (header == null)
         {
            return;
         }

         hlAdapter.Header = header;

         var data = hlAdapter.ItemsSource;
         list.Adapter = null;
         list.Adapter = hlAdapter;
         hlAdapter.ItemsSource = data;
      }

      protected virtual Android.Views.View GetHeaderView()
      {
         var model = ViewModel as ZenritixViewModelBase;

         if (model == null || BaseActivity.GetHeaderStyle(model.HeaderConfig) == BaseActivity.HeaderStyles.None)
         {
            return null;
         }

         // The height is in pixels and comes from the fragment arguments; zero, which is what an
         // absent key gives, means no header.
         var heightPx = Arguments.GetInt(BaseActivity.HeaderHeight);
         if (model == null || heightPx <= 0)
         {
            return null;
         }

         var layoutParams = new Android.Widget.AbsListView.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, heightPx);

         var header = new HeaderFragment().GetView(model.HeaderConfig, model.HeaderConfig.HeaderLayoutMode, BindingContext as IMvxAndroidBindingContext);

         header.LayoutParameters = layoutParams;

         return header;
      }

      public override void OnStart ()
      {
         AddHeaderToList (List);
         base.OnStart ();
      }
   }
}
