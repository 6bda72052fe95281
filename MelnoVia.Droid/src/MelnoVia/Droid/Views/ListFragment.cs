/*
 * Builds a themed list whose rows alternate between the app's main color and a darker shade of it.
 * The view model's LayoutMode and IsFlipped choose the row templates. Subtitles are kept only for
 * a ListNavViewModel or layout mode 4.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Droid.FullFragging.Fragments;
using MvvmCross.Droid.Views;
using System;
using MelnoVia.Core.ApplicationModels;
using MelnoVia.Core.ChartValues;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;
using Android.Graphics;
using MvvmCross.Plugins.Color.Droid;
using MvvmCross.Platform;
using SharedProject.Droid.Views;
using MvvmCross.Binding.Droid.Drawable;
using Android.Content;
using MelnoVia.Core.Converters.Binding;
using AndroidUri = Android.Net.Uri;

namespace MelnoVia.Droid.Views
{
	public class ListFragment : BaseListFragment
	{
        protected override MvxListView List { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

            // http://stackoverflow.com/questions/3744956/how-to-darken-a-color-in-android
            Color baseColor = Mvx.Resolve<IZenritixThemeService>().GetColorByName(StyleColorNames.MainAppColor).ToAndroidColor();
            float[] hsv = new float[3];
            Color.ColorToHSV(baseColor, hsv);
            // Both factors are 0.8. For example, a value of 1.0 becomes 0.8 and a saturation of
            // 0.5 becomes 0.4.
            hsv[1] *= .8f; // saturate
            hsv[2] *= .8f; // value -- 0..1
            // Keeps the base color's alpha.
            Color darkColor = Color.HSVToColor(baseColor.A, hsv);

			ListViewModel model = ViewModel as ListViewModel;
			IMvxAndroidBindingContext bindingContext = this.BindingContext as IMvxAndroidBindingContext;
            bool hasSubText = ViewModel is ListNavViewModel || model.LayoutMode == 4;

			View rootView = this.BindingInflate(Resource.Layout.list, null);

            // The adapter offsets rows by one, so row 0 gets darkColor, row 1 gets baseColor, and
            // so on.
            CustomListAdapter adapter = new CustomListAdapter(Activity, bindingContext, hasSubText)
                {BackgroundColors = new Color[] {baseColor, darkColor}};

			switch (model.LayoutMode)
			{
                // Two-column grid using the blank item template.
                case 4:
                    adapter.NumColumns = 2;
                    adapter.Templates = new[] { Resource.Layout.item_list_blank };
                    break;
                case 3:
                    if (model.IsFlipped) { adapter.Templates = new[] { Resource.Layout.item_list_imageRight }; }
				    else { adapter.Templates = new[] { Resource.Layout.item_list_imageLeft }; }
				    break;
                // Two templates alternate. Unflipped, the one-row offset gives row 0 imageLeft and
                // row 1 header; flipped gives row 0 header and row 1 imageLeft.
                case 2:
                    if (model.IsFlipped) { adapter.Templates = new[] { Resource.Layout.item_list_imageLeft, Resource.Layout.item_list_header }; }
                    else { adapter.Templates = new[] { Resource.Layout.item_list_header, Resource.Layout.item_list_imageLeft  }; }
                    break;
                // Mode 1 and any unlisted mode use a single template: header, or imageRight when
                // flipped.
                case 1:
                default:
                    if (model.IsFlipped) { adapter.Templates = new[] { Resource.Layout.item_list_imageRight }; }
				    else { adapter.Templates = new[] { Resource.Layout.item_list_header };
				}

				break;
			}

            (rootView as MvxListView).Adapter = adapter;

            // The inflated root is itself the list view; List exposes it to the base class.
            List = rootView as MvxListView;
			return rootView;
		}
	}
}
