/*
 * Turns a page configuration into the bindable fields of a detail page: an image guid, a layout
 * mode, highlighted text, a label-colour switch and body text. Init runs the base Init and
 * resolves the JSON converter from Mvx. It then parses PageData as a DetailPageTemplate and
 * HeaderData as a PageHeader.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
	public class DetailPageViewModel : ZenritixViewModelBase
	{
		string _detailImageGuid;
		public string DetailImageGuid {
			get { return _detailImageGuid; }
			set {
				_detailImageGuid = value;
				RaisePropertyChanged (() => DetailImageGuid);
			}
		}

		/// <summary>
		/// The layout mode is held as a plain int and is passed to the view unchanged.
		/// </summary>
		int _layoutMode;
		public int LayoutMode {
			get { return _layoutMode; }
			set {
				_layoutMode = value;
				RaisePropertyChanged (() => LayoutMode);
			}
		}

		string _highlightText;
		public string HighlightText {
			get { return _highlightText; }
			set {
				_highlightText = value;
				RaisePropertyChanged (() => HighlightText);
			}
		}

		bool _useLabelColors;
		public bool UseLabelColors {
			get { return _useLabelColors; }
			set {
				_useLabelColors = value;
				RaisePropertyChanged (() => UseLabelColors);
			}
		}

		string _pageText;
		public string PageText {
			get { return _pageText; }
			set { 
				_pageText = value;
				RaisePropertyChanged (() => PageText);
			}
		}

		#region Public methods

		public override void Init (ZenritixPage customPageConfig)
		{
			base.Init (customPageConfig);

			var jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();

			var data = jsonConverter.DeserializeObject<DetailPageTemplate> (customPageConfig.PageData);
			DetailImageGuid = data.DetailImageGuid;
			// The template's HighlightedText field feeds the HighlightText property, so the two
			// names differ.
			HighlightText = data.HighlightedText;
			UseLabelColors = data.UseLabelColors;
			PageText = data.PageText;
			LayoutMode = data.LayoutMode;
			// The header is parsed only after all page fields are set, so any notice HeaderConfig
			// raises comes last.
			HeaderConfig = jsonConverter.DeserializeObject<PageHeader> (customPageConfig.HeaderData);
		}

		#endregion
	}
}
