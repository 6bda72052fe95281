/*
 * Builds the login screen by inflating fragment_login with MvvmCross bindings, and switches to the
 * large header when a DSLoginViewModel is assigned; LoginViewModel keeps the default header.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The e-mail login of LoginViewModel and DSLoginViewModel.
    /// </summary>
    public class LoginFragment : BaseFragment
    {
        public LoginFragment()
        {
            IsInZenritix = false;
        }

        /// <summary>
        /// DSLoginViewModel's header and phone images get the image pager header.
        /// </summary>
        public override MvvmCross.Core.ViewModels.IMvxViewModel ViewModel
        {
            get { return base.ViewModel; }
            set
            {
                base.ViewModel = value;
                // The base setter stores the value first; any other view model type leaves
                // HeaderStyle unchanged, so a style set earlier stays.
                if (value is DSLoginViewModel)
                {
                    HeaderStyle = BaseActivity.HeaderStyles.Large;
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // With a null root the inflated view is not attached to container here; the returned
            // view is attached by the fragment framework.
            return this.BindingInflate(Resource.Layout.fragment_login, null);
        }
    }
}
