/*
 * Loads a radial page from its JSON. Init reads the icon list, layout mode, center image guid and
 * page text from the page data, then deserializes the header and blanks its images, text and
 * layout. Only AllIcons notifies bindings when set, so views see the other page fields as they
 * stand when read.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MelnoVia.Core.Models;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using MelnoVia.Core.JSONClasses;
using MvvmCross.Platform.Platform;





namespace MelnoVia.Core.ViewModels
{
	public class RadialPageViewModel : ZenritixViewModelBase
	{

		private List<ClickableIcon> _allIcons;



		public int LayoutMode { get; set;}

		public string CenterImageGuid { get; set;}


		public string PageText { get; set;}

		public List<ClickableIcon> AllIcons {
			get {
				return _allIcons;
			}
			set {
				_allIcons = value;
				RaisePropertyChanged (() => AllIcons);

			}
		}


		public override void Init(ZenritixPage customPageConfig)
		{
			// DEBUG: Make sure we called our base class implementation.
			base.Init (customPageConfig);

			var json = Mvx.Resolve<IMvxJsonConverter>();

			var radialTempl = json.DeserializeObject<RadialPageTemplate> (customPageConfig.PageData);

			AllIcons = radialTempl.IconList;

			LayoutMode = radialTempl.LayoutMode;

			CenterImageGuid = radialTempl.CircleImageGuid;

			PageText = radialTempl.PageText;

			HeaderConfig = json.DeserializeObject<PageHeader> (customPageConfig.HeaderData);

			//neuter the header config in radial page view

			HeaderConfig.HeaderImageGuid = "";

			HeaderConfig.HeaderLogoGuid = "";

			HeaderConfig.HeaderLayoutMode = (int)PageHeader.LayoutModes.Blank;

			HeaderConfig.Text = "";
		}

		public RadialPageViewModel ()
		{
		}
	}
}
