using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The page's icons in a grid; tapping one opens the page it links to.
    /// </summary>
    public class IconGridFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_icon_grid, null);
        }
    }
}
