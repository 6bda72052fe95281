/*
 * Turns a page configuration's JSON into bindable contact fields. Init resolves the
 * IMvxJsonConverter from the Mvx container and parses PageData as a ContactPageTemplate and
 * HeaderData as a PageHeader. It then copies each template field into a property whose setter
 * raises change notification, so bound views pick up every value. The base Init runs before any of
 * this parsing.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
	public class ContactPageViewModel : ZenritixViewModelBase
	{
		/// <summary>
		/// Every setter in this class raises PropertyChanged on each assignment, even when the new
		/// value equals the old one.
		/// </summary>
		string _phoneNumber;
		public string PhoneNumber
		{
			get { return _phoneNumber; }
			set { 
				_phoneNumber = value;
				RaisePropertyChanged (() => PhoneNumber);
			}
		}

		string _webAddress;
		public string WebAddress
		{
			get { return _webAddress; }
			set { 
				_webAddress = value;
				RaisePropertyChanged (() => WebAddress);
			}
		}

		string _emailAddress;
		public string EmailAddress
		{
			get { return _emailAddress; }
			set { 
				_emailAddress = value;
				RaisePropertyChanged (() => EmailAddress);
			}
		}

		string _emailSubject;
		public string EmailSubject
		{
			get { return _emailSubject; }
			set { 
				_emailSubject = value;
				RaisePropertyChanged (() => EmailSubject);
			}
		}

		string _emailBody;
		public string EmailBody
		{
			get { return _emailBody; }
			set { 
				_emailBody = value;
				RaisePropertyChanged (() => EmailBody);
			}
		}

		string _pageText;
		public string PageText
		{
			get { return _pageText; }
			set { 
				_pageText = value;
				RaisePropertyChanged (() => PageText);
			}
		}

		public override void Init (ZenritixPage customPageConfig)
		{
			base.Init (customPageConfig);

			var jsonConverter = Mvx.Resolve<IMvxJsonConverter> ();

			// PageData must parse to an object, because the copies below read data's members
			// without a null check.
			var data = jsonConverter.DeserializeObject<ContactPageTemplate> (customPageConfig.PageData);
			HeaderConfig = jsonConverter.DeserializeObject<PageHeader> (customPageConfig.HeaderData);

			PhoneNumber = data.PhoneNumber;
			WebAddress = data.WebAddress;
			EmailAddress = data.EmailAddress;
			EmailSubject = data.EmailSubject;
			EmailBody = data.EmailBody;
			PageText = data.PageText;
		}
	}
}
