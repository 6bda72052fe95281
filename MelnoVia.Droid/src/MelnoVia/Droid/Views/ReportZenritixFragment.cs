using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The report form of an installed mini-app, or, once it is reported, the offer to remove it.
    /// </summary>
    public class ReportZenritixFragment : BaseFragment
    {
        public ReportZenritixFragment()
        {
            IsInZenritix = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_report, null);
        }
    }
}
