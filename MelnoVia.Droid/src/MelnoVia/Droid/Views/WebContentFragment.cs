using Android.OS;
using Android.Views;
using Android.Webkit;
using MvvmCross.Binding.Droid.BindingContext;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The web page at the page's address.
    /// </summary>
    public class WebContentFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_web_content, null);
            view.FindViewById<WebView>(Resource.Id.web_content).LoadUrl((ViewModel as WebContentViewModel).WebAddress);
            return view;
        }
    }
}
