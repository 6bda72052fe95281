/*
 * Picks the fragment that displays a view model and, separately, the header fragment shown above
 * it. GetFragment first tries an exact-type table, then a gallery fragment chosen by layout mode,
 * then SpecialFragments, and binds the view model to whatever non-null fragment it gets.
 * GetHeaderFragment returns one of three results. A HeaderFragment carries the view model's header
 * layout mode, an ImagePagerFragment serves the two login view models, and any other view model
 * gets null.
 */
using Android.Graphics;
using Android.OS;
using MvvmCross.Core.ViewModels;
using System;
using MelnoVia.Core.ViewModels;
using MelnoVia.Droid.Views;
using System.Collections.Generic;
using MvvmCross.Droid.FullFragging.Fragments;

namespace MelnoVia.Droid.Utils
{
    public static class ViewModelExtensions
    {
        /// <summary>
        /// Lookup uses the exact runtime type, so a subclass of a listed view model misses here and
        /// falls through to the later branches. Three list view models share ListFragment.
        /// </summary>
        static readonly Dictionary<Type, Type> MvvmMap = new Dictionary<Type, Type>()
        {
            { typeof(CalendarEventListViewModel), typeof(CalendarDetailFragment) },
            { typeof(CalendarViewModel), typeof(CalendarFragment) },
            { typeof(ContactPageViewModel), typeof(ContactPageFragment) },
            { typeof(DetailPageViewModel), typeof(DetailPageFragment) },
            { typeof(FacebookViewModel), typeof(FacebookFragment) },
            { typeof(IconGridViewModel), typeof(IconGridFragment) },
            { typeof(ListNavViewModel), typeof(ListFragment) },
            { typeof(ListOfItemsViewModel), typeof(ListFragment) },
            { typeof(ListViewModel), typeof(ListFragment) },
            { typeof(MapScreenViewModel), typeof(MapScreenFragment) },
            { typeof(RadialPageViewModel), typeof(RadialPageFragment) },
            { typeof(TwitterViewModel), typeof(TwitterFragment) },
            { typeof(WebContentViewModel), typeof(WebContentFragment) }            
        };


        public static BaseFragment GetFragment(this IMvxViewModel viewModel)
        {
            BaseFragment fragment;
      
            if (MvvmMap.ContainsKey(viewModel.GetType()))
            {
                // The mapped type needs a public parameterless constructor. If it is not a
                // BaseFragment, the cast gives null and no view model is bound.
                fragment = Activator.CreateInstance(MvvmMap[viewModel.GetType()], new object[] { })
                  as BaseFragment;
            }
            else if (viewModel is ImageGalleryViewModel)
            {
                fragment = GetGalleryFragment(viewModel as ImageGalleryViewModel);
            }
            else {
                // This may also return null, which reaches the caller unchanged.
                fragment = SpecialFragments.GetFragment(viewModel);
            }

            if (fragment != null)
            {
                fragment.ViewModel = viewModel;
            }

            return fragment;
        }

        public static MvxFragment GetHeaderFragment(this IMvxViewModel viewModel)
        {
            MvxFragment headerFragment = null;
            // A header config wins over the login check. A view model not derived from
            // ZenritixViewModelBase gives null here and moves on.
            if (((viewModel as ZenritixViewModelBase))?.HeaderConfig != null)
            {
                headerFragment = new HeaderFragment { ViewModel = viewModel, Arguments = new Bundle(), };
                // The layout mode travels in the fragment arguments under
                // BaseActivity.HeaderLayoutMode. The bundle is created in the initializer above,
                // so PutInt never meets null Arguments.
                headerFragment.Arguments.PutInt(BaseActivity.HeaderLayoutMode, ((ZenritixViewModelBase)viewModel).HeaderConfig.HeaderLayoutMode);
            }
            else if (viewModel is LoginViewModel || viewModel is DSLoginViewModel)
            {
                headerFragment = new ImagePagerFragment { ViewModel = viewModel };
            }
            return headerFragment;
        }

        private static BaseFragment GetGalleryFragment(ImageGalleryViewModel imageGalleryModel)
        {
            // Only PhotoView gives the thumbnail fragment. The view model is set here and again by
            // GetFragment, to the same object.
            switch (imageGalleryModel.LayoutMode)
            {
                case ImageGalleryViewModel.LayoutTypes.Default:
                    return new ImageGalleryFragmentStandard { ViewModel = imageGalleryModel };

                case ImageGalleryViewModel.LayoutTypes.PhotoView:
                    return new ImageGalleryFragmentThumbnail { ViewModel = imageGalleryModel };

                case ImageGalleryViewModel.LayoutTypes.Native:
                // Native and any unknown layout fall back to the standard fragment.
                default:
                    return new ImageGalleryFragmentStandard { ViewModel = imageGalleryModel };
            }
        }
    }
}
