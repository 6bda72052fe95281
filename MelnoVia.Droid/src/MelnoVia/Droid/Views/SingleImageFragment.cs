using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// One image; tapping it closes the view.
    /// </summary>
    public class SingleImageFragment : BaseFragment
    {
        public SingleImageFragment()
        {
            IsInZenritix = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_single_image, null);
        }
    }
}
