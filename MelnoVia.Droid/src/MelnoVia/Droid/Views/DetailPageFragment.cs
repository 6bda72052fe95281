/*
 * Inflates a detail page whose layout follows the view model's LayoutMode: 1 puts the image left,
 * 2 puts it right, and any other value puts it on top. The highlight is hidden whenever its text
 * is empty, and the top layout also hides its image container when there is no image guid.
 */
using Android.OS;
using Android.Views;

using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;

using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.ViewModels;
using MelnoVia.Core;

namespace MelnoVia.Droid.Views
{
   public class DetailPageFragment : BaseFragment
   {
      private MvxImageView _detailImage;

		public override View OnCreateView (LayoutInflater inflater, 
			ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView (inflater, container, savedInstanceState);

         // Requires ViewModel to be a DetailPageViewModel, because the switch reads it without a
         // null check.
         var model = ViewModel as DetailPageViewModel;

         View view;

         switch (model.LayoutMode)
         {
            case 1:
               view = this.BindingInflate(Resource.Layout.FragmentDetailPageImageLeft, null);
               break;
            case 2:
               view = this.BindingInflate(Resource.Layout.FragmentDetailPageImageRight, null);
               break;
            default:
               view = this.BindingInflate(Resource.Layout.FragmentDetailPageImageTop, null);
               // Only the top layout hides its image container; the side layouts keep theirs even
               // with no image.
               if (string.IsNullOrEmpty(model.DetailImageGuid))
               {
                  view.FindViewById(Resource.Id.detail_image_container).Visibility = ViewStates.Gone;
               }
               break;
         }

         if (string.IsNullOrEmpty(model.HighlightText))
         {
            view.FindViewById(Resource.Id.detail_highlight).Visibility = ViewStates.Gone;
         }
         _detailImage = view.FindViewById<MvxImageView>(Resource.Id.detail_image);

         return view;
      }
	}
}
