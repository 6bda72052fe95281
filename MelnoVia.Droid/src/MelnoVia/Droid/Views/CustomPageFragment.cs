using Android.OS;
using Android.Views;
using Android.Webkit;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The page's custom HTML content, in the theme's custom page font and body text colour.
    /// </summary>
    public class CustomPageFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var model = ViewModel as CustomPageViewModel;
            var view = this.BindingInflate(Resource.Layout.fragment_custom_page, null);
            var style = Mvx.Resolve<IZenritixThemeService>().GetStyleHtml(FontTypes.CustomPageFont, StyleColorNames.BodyTextColor);
            view.FindViewById<WebView>(Resource.Id.custom_content).LoadDataWithBaseURL(null, style + model.CustomContent, "text/html", "utf-8", null);
            return view;
        }
    }
}
