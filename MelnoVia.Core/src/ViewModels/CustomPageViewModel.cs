/*
 * Fills a generic page with one block of custom content taken from the page's PageData JSON, and
 * sets its header from HeaderData. Both are parsed with the converter resolved from Mvx after the
 * base Init runs.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
	public class CustomPageViewModel : ZenritixViewModelBase
	{
		string _customContent;
		public string CustomContent
		{
			get { return _customContent; }
			set { 
				_customContent = value;
				RaisePropertyChanged (() => CustomContent);
			}
		}

		public CustomPageViewModel()
		{
		}

		public override void Init (ZenritixPage customPageConfig)
		{
			base.Init (customPageConfig);

			var jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();

			// A PageData that parses to null would throw on the next line.
			var data = jsonConverter.DeserializeObject<CustomPageTemplate> (customPageConfig.PageData);
			CustomContent = data.CustomContent;

            HeaderConfig = jsonConverter.DeserializeObject<PageHeader>(customPageConfig.HeaderData);
		}
	}
}
