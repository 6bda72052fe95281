/*
 * Loads a list page from its JSON configuration. Init deserializes the page data into the layout
 * mode, flip flag and item list, and the header data into HeaderConfig. Assigning AllItems
 * replaces any null ItemDetails with an empty string before notifying bindings.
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
	public class ListViewModel : ZenritixViewModelBase
	{
		private List<ClickableIcon> _allItems;


		public List<ClickableIcon> AllItems {
			get {
				return _allItems;
			}
			set {
				_allItems = value;

				if (_allItems != null) {
					foreach (var item in _allItems) {
						// After this, views can read ItemDetails without checking for null. A null
						// list is stored as it is and still notified.
						if (item.ItemDetails == null)

							item.ItemDetails = "";

					}

				}
				RaisePropertyChanged (() => AllItems);



					
			}
		}

		public int LayoutMode { get; set; }


		public bool IsFlipped{get;set;}



		public override void Init(ZenritixPage customPageConfig)
		{
			// DEBUG: Make sure we called our base class implementation.
			base.Init (customPageConfig);


			var json = Mvx.Resolve<IMvxJsonConverter>();

			var itemsPage = json.DeserializeObject<ItemPageTemplate> (customPageConfig.PageData);

			HeaderConfig = json.DeserializeObject<PageHeader> (customPageConfig.HeaderData);

			LayoutMode = itemsPage.LayoutMode;

			IsFlipped = itemsPage.LayoutFlipped;

			AllItems = itemsPage.ListItems ;





		}




	}
}
