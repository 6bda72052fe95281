/*
 * Turns a page's JSON configuration into gallery state. Init deserializes the page data into the
 * image list and layout mode, and the header data into HeaderConfig. DisplaySingleImage then opens
 * a single-image view by guid. Views bind to AllImages, which raises a change notification on
 * every set.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MelnoVia.Core.Models;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using MelnoVia.Core.JSONClasses;
using MvvmCross.Platform.Platform;
using System.Collections.Generic;



namespace MelnoVia.Core.ViewModels
{
	public class ImageGalleryViewModel : ZenritixViewModelBase
	{
		private List<ImageDescription> _allImages;


		public enum LayoutTypes
		{
			Default = 1,
			PhotoView = 2,
			Native = 3
		}

		public ImageGalleryViewModel()
		{

		}

		public LayoutTypes LayoutMode { get; set; }


		public List<ImageDescription> AllImages {
			get {
				return _allImages;
			}
			set {
				_allImages = value;
				RaisePropertyChanged (() => AllImages);
			}
		}



		public override void Init(ZenritixPage customPageConfig)
		{
			// DEBUG: Make sure we called our base class implementation.
			base.Init (customPageConfig);


			var json = Mvx.Resolve<IMvxJsonConverter>();

			var imageGalleryObject = json.DeserializeObject<ImageGalleryTemplate> (customPageConfig.PageData);

			AllImages = imageGalleryObject.ImageList;

			// The template's numeric layout mode is cast straight to the enum, and the cast does
			// not check it against the three named members.
			LayoutMode = (LayoutTypes)imageGalleryObject.LayoutMode;

			HeaderConfig = json.DeserializeObject<PageHeader> (customPageConfig.HeaderData);
				
		}




		public void DisplaySingleImage(String whichImageGuid)
		{
			// The anonymous object's imageGuid property becomes the navigation parameter for
			// SingleImageViewModel.
			ShowViewModel<SingleImageViewModel>(new{ imageGuid = whichImageGuid});
		}



	}
}
