/*
 * Shows images from the view model in two fragments that share that view model. The thumbnail
 * fragment shows a grid. Tapping an item finds its index in AllImages and attaches a standard
 * fragment, with that index stored in its arguments. The standard fragment opens its pager at that
 * index and tags each page's image with the image guid. Tapping an image reads the bytes cached
 * under that guid from the Akavache local cache and passes them to the external service's
 * ShowPicture.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.FullFragging.Fragments;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Json;
using System.Windows.Input;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;
using MelnoVia.Droid.ViewsCustom;
using System.Reactive.Threading.Tasks;
using Akavache;
using Android.App;
using Android.Content;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace MelnoVia.Droid.Views
{
    public class ImageGalleryFragmentStandard : BaseFragment, View.IOnClickListener
    {
        /// <summary>
        /// Bundle key that carries the start index from ShowStandard to OnCreateView.
        /// </summary>
        public static readonly string ImageListPosition = "position";

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Initial setup
            View rootView = this.BindingInflate(Resource.Layout.image_gallery, null);
            BindableViewPager pager = rootView.FindViewById(Resource.Id.pager) as BindableViewPager;

            // Arguments is null when the fragment was created without a bundle; the pager then
            // stays on its first page.
            if (this.Arguments != null)
            {
                int position = this.Arguments.GetInt(ImageListPosition);
                // false jumps straight to the page without a smooth-scroll animation.
                pager.SetCurrentItem(position, false);
            }

            // Each page is tagged with the image guid of the item it shows; the pager adds and
            // removes pages as the user swipes.
            pager.ChildViewAdded += (sender, args) =>
            {
                var view = args.Child.FindViewById<SquareImageView>(Resource.Id.image);
				// The page's data context must be an ImageDescription; its guid becomes the cache
				// key read in OnClick.
				view.Tag = ((ImageDescription)((MvxListItemView)args.Child).DataContext).ImageGuid;
					view.SetOnClickListener(this);
            };

            // Return
            return rootView;
        }

        public void OnClick(View v)
        {
			// Waiting on Result blocks until the cache lookup finishes, so the picture is shown
			// within this click handler.
			var data = BlobCache.LocalMachine.Get (v.Tag.ToString ()).ToTask ().Result;
			Mvx.Resolve<IZenritixExternalService> ().ShowPicture (data);
			return; 
		}

    }

    public class ImageGalleryFragmentThumbnail : BaseFragment
    {
        MvxCommand<ImageDescription> _showCommand = null;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Initial setup
            View rootView = this.BindingInflate(Resource.Layout.image_gallery_thumbnails, null);
            var view = rootView.FindViewById<MvxGridView>(Resource.Id.thumbnailView);
            view.ItemClick = ShowCommand;
            // Return
            return rootView;
        }

        public ICommand ShowCommand
        {
            get
            {
                // The command is created on first access and reused on every later access.
                _showCommand = _showCommand ?? new MvxCommand<ImageDescription>(ShowMyCommand);
                return _showCommand;
            }
        }
        private void ShowMyCommand(ImageDescription image)
        {
            // IndexOf gives the image's place in AllImages, which is the same list the standard
            // pager pages through.
            int position = (ViewModel as ImageGalleryViewModel).AllImages.IndexOf(image);
            ShowStandard(position);
        }

        void ShowStandard(int position)
        {
			// Sharing the view model lets the new pager bind to the same images, so the index
			// refers to the same item.
			var f = new ImageGalleryFragmentStandard()
			{
				ViewModel = this.ViewModel,
				Arguments = new Bundle()
			};

            f.Arguments.PutInt(ImageGalleryFragmentStandard.ImageListPosition, position);

            ((BaseActivity)Activity).AttachFragments(f, true);
        }

    }

}
