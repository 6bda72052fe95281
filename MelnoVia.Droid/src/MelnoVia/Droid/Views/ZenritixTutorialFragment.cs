/*
 * Builds the tutorial screen by inflating fragment_tutorial with MvvmCross bindings, with
 * IsInZenritix cleared in the constructor before any view exists.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The tutorial's images in a pager, with a close button.
    /// </summary>
    public class ZenritixTutorialFragment : BaseFragment
    {
        public ZenritixTutorialFragment()
        {
            IsInZenritix = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The null root keeps the view detached until the fragment framework attaches it.
            return this.BindingInflate(Resource.Layout.fragment_tutorial, null);
        }
    }
}
