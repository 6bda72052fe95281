/*
 * View model for a screen that reports an installed ZenriTix and can then remove it from the
 * device. Init loads the item's summary from the repository by guid and checks whether its current
 * version was already reported. The view binds email, reason and comments, and ReportIsValid
 * combines the email check with membership in ReportReasons. ReportCommand posts a JSON report
 * when the network is reachable, records the version in the repository and sets
 * ReportZenritixComplete. DeleteCommand dismisses the view and publishes a delete request message.
 * Init must run before either command, since both read ZenritixToReport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using Splat;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
	public class ReportZenritixViewModel : MvxViewModel
	{


		public string ReasonPlaceholderText 
		{
			get 
			{
				return @"Add any additional information here describing the problem.";
			}

		}

		public string AlreadyReportedText
		{
			get
			{
				return @"You have successfully reported this ZenriTix. Thank you for your input.

We will review this ZenriTix and take any necessary action.

For your convenience, tap the button below to quickly remove this ZenriTix from your device.";
			}

		}

		public string CategoryPlaceholderText
		{
			get
			{
				return @"Violation: Choose Category";
			}
		}

        private string[] _reportReasons = null;

	    public ReportZenritixViewModel(IZenritixSetupService setupService)
	    {

            // This list also serves as the allowed set: ReportIsValid needs ReasonReported to
            // equal one of these strings exactly, so "spam" fails where "Spam" passes.
            ReportReasons 
                = new[]
                {
                    "Spam",
                    "Violence",
                    "Pornography",
                    "Hate",
                    "Racist Content",
                    "Harassment",
                    "Bullying",
                    "Threatening Content",
                    "Illegal Content",
                    "Copyright Infringement"
                };


            // Starting as an empty string means an untouched comment is serialized as "" rather
            // than null.
            AdditionalComments = "";

            ReportCommand = new MvxCommand(DoReportCommand);
            DeleteCommand = new MvxCommand(DoDeleteCommand);
            // The view passes the chosen reason string as the command parameter.
            ReasonReportCommand = new MvxCommand<string>(DoSelectReason);

	        // Read once here; SendReport posts every report to this address.
	        _reportAddress = setupService.ReportApi;

	    }


		public string[] ReportReasons
		{
		    get { return _reportReasons; }
		    set
		    {
		        _reportReasons = value;
		        RaisePropertyChanged(()=>ReportReasons);
		    }
		}

        private string _reporterEmail;
        private string _additionalComments;

		public string ReporterEmail
		{
			get { return _reporterEmail; }
			set
			{
				_reporterEmail = value;
				// Validation runs on every set, and the EmailIsValid setter then raises
				// ReportIsValid, so the view's submit state follows each keystroke.
				EmailIsValid = EmailAddressValidator.IsValid (_reporterEmail);
				RaisePropertyChanged(()=>ReporterEmail);
			}
		}

		public string AdditionalComments
		{
			get { return _additionalComments; }
			set
			{
				_additionalComments = value; 
				RaisePropertyChanged(()=>AdditionalComments);
			}
		}

        private string _reasonReported;

        public string ReasonReported
        {
            get { return _reasonReported;  }
            set
            {
                _reasonReported = value;
                RaisePropertyChanged(()=>ReasonReported);
				// ReportIsValid has no setter, so every input it depends on must raise its change
				// notice explicitly.
				RaisePropertyChanged(() => ReportIsValid);
            }
        }


		private ZenritixSummary _zenritixToReport;
		public ZenritixSummary ZenritixToReport
		{
			get{ return _zenritixToReport; }
			set { 
				_zenritixToReport = value;
				RaisePropertyChanged(()=>ZenritixToReport);
			}
		}

		public bool ReportIsValid
		{
			get{ 
				// Example: a valid email with "Violence" gives true; a valid email with no reason
				// chosen gives false.
				return 
					(EmailIsValid && !string.IsNullOrEmpty(ReasonReported) && ReportReasons.Contains(ReasonReported));
			}
		}

		private bool _emailIsValid = false;
		public bool EmailIsValid
		{
			get{ return _emailIsValid; }
			set{ 
				_emailIsValid = value;
				RaisePropertyChanged (() => EmailIsValid);
				RaisePropertyChanged (() => ReportIsValid);
			}
		}

		/// <summary>
		/// Set from the repository per guid and version pair, so a newer version of the same item
		/// shows as not yet reported.
		/// </summary>
		private bool _alreadyReportedThisVersion = false;
		public bool AlreadyReportedThisVersion
		{
			get { return _alreadyReportedThisVersion; }
			set 
			{
				_alreadyReportedThisVersion = value;
				RaisePropertyChanged (() => AlreadyReportedThisVersion);
			}
		}

		private bool _reportZenritixComplete = false;
		public bool ReportZenritixComplete
		{
			get { return _reportZenritixComplete; }
			set
			{
				_reportZenritixComplete = value;
				RaisePropertyChanged (() => ReportZenritixComplete);
			}
		}

		public IMvxCommand ReasonReportCommand { get; set; }

		public IMvxCommand ReportCommand { get; set; }

		public IMvxCommand DeleteCommand { get; set; }

		private readonly string _reportAddress;

		/// <summary>
		/// Receives the item's guid as the navigation parameter.
		/// </summary>
		public void Init (string whichZenritixGuid)
		{
			var zenritix = new ZenritixSummary();

			zenritix.ZenritixGuid = whichZenritixGuid;

			var repository = Mvx.Resolve<IZenritixRepositoryService>();

			// GetZenritix fills the summary in place through ref; only ZenritixGuid is set beforehand.
			var fetchResult = repository.GetZenritix(ref zenritix);

			if (!fetchResult)
			{
				// Throwing here keeps the screen from opening with a summary the commands would
				// later read.
				throw new ZenritixException("Attempted to report a non-installed zenritix. Huh?");
			}


			ZenritixToReport = zenritix;

			// After DoReportCommand records this pair, a later Init for the same version sets this
			// flag to true.
			AlreadyReportedThisVersion = repository.GetDidReportVersion(zenritix.ZenritixGuid, zenritix.ZenritixVersionGuid);

		}

		private void DoReportCommand()
		{
			var networkService = Mvx.Resolve<IZenritixNetworkService>();

			if (networkService.IsReachable)
			{
				SendReport ();
			}
			else
			{
				// With no network nothing is sent or recorded and ReportZenritixComplete stays false.
				return;
			}

			var repository = Mvx.Resolve<IZenritixRepositoryService>();

			// Recorded under both guids, matching the pair Init checks with GetDidReportVersion.
			repository.ReportThisVersion(ZenritixToReport.ZenritixGuid, ZenritixToReport.ZenritixVersionGuid);


			ReportZenritixComplete = true;
		}

		/// <summary>
		/// async void: the caller cannot await this, so DoReportCommand records the version and
		/// sets ReportZenritixComplete before the post has finished or failed.
		/// </summary>
		protected async void SendReport()
		{
			using (HttpClient httpClient = new HttpClient())
			{
				// The payload takes the property values current at the moment the command runs.
				var serializedReport = JsonConvert.SerializeObject(
					new ReportZenritixModel
					{
						ZenritixGuid = ZenritixToReport.ZenritixGuid,
						ZenritixVersionGuid = ZenritixToReport.ZenritixVersionGuid,
						Comment = AdditionalComments,
						Reason = ReasonReported,
						ReporterEmail = ReporterEmail
					});

				// Asks the server for JSON; the body is labelled JSON separately by StringContent.
				httpClient.DefaultRequestHeaders.Accept.Add (new MediaTypeWithQualityHeaderValue ("application/json"));

				try // to post to melnovia api server 
				{
					// Because of ConfigureAwait(false), the code after this await, including the
					// catch, may run off the UI thread; that code reads properties and calls
					// Insights but sets no bound property.
					var response = await httpClient.PostAsync (
						_reportAddress, 
						new StringContent (serializedReport, 
							System.Text.Encoding.UTF8, 
							mediaType: "application/json"))
					               .ConfigureAwait (false);

					var responseBody = await response.Content.ReadAsStringAsync().ConfigureAwait(false );
					// A rejected report goes to the catch below like a failed post.
					response.EnsureSuccessStatusCode ();



					/*
					 * No processing necessary. We've done all we're going to do
					 * at this point.
					 */
				}
				catch (Exception reportError)
				{
					// Context sent with the error so a failed report can be matched to the item,
					// version and user input.
					var payloadContext = new Dictionary<string,string> ();

					payloadContext.Add ("ZenriTixID", ZenritixToReport.ZenritixGuid);
					payloadContext.Add ("ZenriTixVersion", ZenritixToReport.ZenritixVersionGuid);
					payloadContext.Add ("Reason", ReasonReported);
					payloadContext.Add ("UserComment", AdditionalComments);

					// Logged as a warning and not rethrown; an exception leaving an async void
					// method would reach the synchronization context instead of any caller.
					Xamarin.Insights.Report (reportError, payloadContext, Xamarin.Insights.Severity.Warning);

					//hush for now. Report went wrong, but we're not going to do anything about it now.
				}

			}
		}

		private void DoDeleteCommand()
		{
			// The hint asks the presenter to close this view, and the message carries the guid so
			// a subscriber can do the removal.
			var dismissHint = new DismissZenritixPresentationHint ();

			ChangePresentation (dismissHint);


			var messenger = Mvx.Resolve<IMvxMessenger>();

			messenger.Publish (new ZenritixDeleteRequestMessage(this, ZenritixToReport.ZenritixGuid));
		}

		private void DoSelectReason(string reason)
		{
			// Going through the property raises ReportIsValid along with ReasonReported.
			ReasonReported = reason;
		}
	}
}
