using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

using MelnoVia.Core.JSONClasses;

namespace MelnoVia.Core.ViewModels
{
	/// <summary>
	/// View model for a page that shows a web page, whose address comes from the page settings.
	/// </summary>
	public class WebContentViewModel : ZenritixViewModelBase
	{
		string _webAddress;
		public string WebAddress
		{
			get { return _webAddress; }
			set {
				_webAddress = value;
				RaisePropertyChanged (() => WebAddress);
			}
		}

		public override void Init (ZenritixPage webPageConfig)
		{
			base.Init (webPageConfig);

			var jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();

			WebAddress = jsonConverter.DeserializeObject<WebContentPageTemplate> (webPageConfig.PageData).WebAddress;

			HeaderConfig = jsonConverter.DeserializeObject<PageHeader> (webPageConfig.HeaderData);
		}
	}
}
