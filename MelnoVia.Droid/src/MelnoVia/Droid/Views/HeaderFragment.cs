using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;
using Splat;
using MelnoVia.Core.Converters;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// A page's header strip: header image, logo and text. Layout mode 2 puts the text under the
    /// logo, any other mode beside it.
    /// </summary>
    public class HeaderFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return GetView((ViewModel as ZenritixViewModelBase).HeaderConfig, Arguments.GetInt(BaseActivity.HeaderLayoutMode), BindingContext as IMvxAndroidBindingContext);
        }

        public View GetView(PageHeader config, int headerLayoutMode, IMvxAndroidBindingContext bindingContext)
        {
            var view = bindingContext.BindingInflate(Resource.Layout.fragment_header, null, false);
            view.FindViewById<LinearLayout>(Resource.Id.header_fragment_content).Orientation = headerLayoutMode == 2 ? Orientation.Vertical : Orientation.Horizontal;
            SetImage(view.FindViewById<ImageView>(Resource.Id.header_fragment_image), config.HeaderImageGuid);
            SetImage(view.FindViewById<ImageView>(Resource.Id.header_fragment_logo), config.HeaderLogoGuid);
            view.FindViewById<TextView>(Resource.Id.header_fragment_text).Text = config.Text;
            return view;
        }

        private static void SetImage(ImageView imageView, string imageGuid)
        {
            var bitmap = new LocalImageValueConverter().Convert(imageGuid, null, null, null) as IBitmap;
            imageView.SetImageDrawable(bitmap == null ? null : bitmap.ToBitmapDrawable());
        }
    }
}
