using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.Constants;
using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The search for mini-apps: the search button runs the search, and tapping a result selects
    /// it, which opens its details.
    /// </summary>
    public class SearchApprsFragment : BaseFragment
    {
        public SearchApprsFragment()
        {
            IsInZenritix = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var model = ViewModel as SearchApprsViewModel;
            var view = this.BindingInflate(Resource.Layout.fragment_search, null);
            view.FindViewById(Resource.Id.search_button).Click += (sender, e) => model.DoSearchCommand();
            view.FindViewById<MvxListView>(Resource.Id.search_results).ItemClick =
                new MvxCommand<BindableZenritixSummary>(item => model.SelectedZenritix = item);
            // Tapping a category selects it, which runs the search in it; the box picks tags or names.
            view.FindViewById<MvxListView>(Resource.Id.search_categories).ItemClick =
                new MvxCommand<SearchCategory>(item => model.SelectedCategory = item);
            view.FindViewById<CheckBox>(Resource.Id.search_by_tags).CheckedChange += (sender, e) =>
                model.CurrentSearchMode = e.IsChecked ? SearchApprsViewModel.SearchModes.ByTags : SearchApprsViewModel.SearchModes.ByName;
            return view;
        }
    }
}
