using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// A mini-app's details with its download or open button.
    /// </summary>
    public class ZenritixDetailsFragment : BaseFragment
    {
        public ZenritixDetailsFragment()
        {
            IsInZenritix = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_zenritix_details, null);
        }
    }
}
