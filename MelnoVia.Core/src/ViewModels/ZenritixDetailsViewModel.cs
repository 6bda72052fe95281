/*
 * Shows one shared ZenriTix and lets the user download or open it. One Init overload takes a ready
 * summary, and the other takes only a guid: the guid overload calls GetZenritixDetails, which
 * fetches the record over HTTP, parses its JSON and sets SelectedZenritix, or sets ErrorOccurred
 * instead. Both overloads resolve the messenger and subscribe to DismissModalMessage so the view
 * model closes itself. DoDownloadOrOpenCommand publishes through that same messenger, so Init must
 * run first.
 */
using System;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json.Linq;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using Xamarin;
using MvvmCross.Platform.Platform;
using MelnoVia.Core.Util;
using MvvmCross.Platform.Exceptions;
using System.Net.Http;


namespace MelnoVia.Core.ViewModels
{
    public class ZenritixDetailsViewModel : MvxViewModel
    {
		private ZenritixSummary _selectedZenritix;

        private bool _errorOccurred;
		
        private bool _preventUserInput;

        private MvxCommand _downloadOrOpenCommand;

        private IZenritixSetupService _setupService;

        private IMvxMessenger _messageBus;

        /// <summary>
        /// Holding the token in a field keeps the dismiss subscription alive, because MvvmCross
        /// messenger subscriptions are weak by default.
        /// </summary>
        private MvxSubscriptionToken _token;

        // The text shown on the button
        public string ButtonText 
		{ 
            get 
            {
                // In DRAFTSYNC mode this is "app", otherwise "ZenriTix"; an installed summary in
                // PREVIEWER mode therefore reads "Open ZenriTix".
                var whatToDraft =  StartupViewModel.ZenritixStartupMode == StartupViewModel.StartupModes.DRAFTSYNC ? "app" : "ZenriTix";

                if (_selectedZenritix == null)
                {
                    return String.Format("Download {0}", whatToDraft);
                }

                // The repository service is resolved on every read; "Open" appears only when the
                // selected summary is reported as installed.
                if (Mvx.Resolve<IZenritixRepositoryService>().IsInstalled(_selectedZenritix))
                {
                    return String.Format("Open {0}", whatToDraft);
                }
                return String.Format("Download {0}", whatToDraft);
            }
            // The setter ignores its value because the text is always computed; change notices for
            // it come from the SelectedZenritix setter.
            private set
            {}
        }
        public ZenritixSummary SelectedZenritix 
		{ 
			get 
			{ 
				return _selectedZenritix;
			}
			set
			{
                _selectedZenritix = value;
				RaisePropertyChanged (() => SelectedZenritix);
                // ButtonText depends on the selection, so bound button labels refresh whenever a
                // summary is set or replaced.
                RaisePropertyChanged(() => ButtonText);
            }
		}

        public bool ErrorOccurred 
        { 
            get 
            { 
                return _errorOccurred;
            }
            set
            {
                _errorOccurred = value;
                RaisePropertyChanged(() => ErrorOccurred);
            }
        }

        public bool PreventUserInput 
        { 
            get 
            { 
                return _preventUserInput;
            }
            set
            {
                _preventUserInput = value;
                RaisePropertyChanged(() => PreventUserInput);
            }
        }
        public ICommand DownloadOrOpenCommand
        {
			get 
			{
				// The command is created on first access and reused afterwards.
				_downloadOrOpenCommand = _downloadOrOpenCommand ?? new MvxCommand(DoDownloadOrOpenCommand);
				return _downloadOrOpenCommand;
			}
        }

		public void DoDownloadOrOpenCommand()
		{
            // Nothing to open until a summary has been loaded, for example while the fetch is
            // pending or after it failed.
            if (SelectedZenritix == null)
                return;

            // Bound views can disable input while the install runs; only the Init overloads set
            // this back to false.
            PreventUserInput = true;

            // The hint carries the name and guid, marks the app busy and asks the presenter to
            // dismiss the current view.
            var hint = new BusyPresentationHint("Opening " + SelectedZenritix.ZenritixName, SelectedZenritix.ZenritixGuid) {
                IsBusy = true,
                ShouldDismissCurrentView = true
            };
            ChangePresentation (hint);
            // Uses the messenger that Init stored, and passes only the guid to whichever
            // subscriber performs the install or update.
            _messageBus.Publish<InstallOrUpdateZenritixMessage>(new InstallOrUpdateZenritixMessage(this, SelectedZenritix.ZenritixGuid));
        }
		public ZenritixDetailsViewModel(IZenritixSetupService setupService)
		{
            _setupService = setupService;

        }

        public void Init(ZenritixSummary whichZenritix)
        {
            // With no guid, Init returns before subscribing or selecting anything, so the command
            // then does nothing.
            if (whichZenritix.ZenritixGuid == null)
            {
                return;
            }
            PreventUserInput = false;
            _messageBus = Mvx.Resolve<IMvxMessenger>();
            // Any DismissModalMessage, from any sender, closes this view model.
            _token = _messageBus.Subscribe<DismissModalMessage>(message =>
                {
                    Close(this);

                });
			SelectedZenritix = whichZenritix;
		}

        /// <summary>
        /// Loads by guid alone, so the summary is filled in asynchronously by GetZenritixDetails.
        /// </summary>
        public void Init(string whichGuid)
        {
            if (string.IsNullOrWhiteSpace(whichGuid))
            {
                return;
            }
            PreventUserInput = false;
            _messageBus = Mvx.Resolve<IMvxMessenger>();
            _token = _messageBus.Subscribe<DismissModalMessage>(message =>
                {
                    Close(this);

                });

            // Runs as async void without being awaited, so Init returns at once and all errors are
            // handled inside GetZenritixDetails.
            GetZenritixDetails(whichGuid);    
        }
        protected async void GetZenritixDetails(string whichGuid)
        {
            // DownloadApi is used as a format string, with {0} replaced by the guid.
            var apiUrl = string.Format(_setupService.DownloadApi, whichGuid);
            // Request melnoVia manifest via AppServices Processing Api

            try
            {

                using (Insights.TrackTime("GetSharedZenritixInfo"))
                {

                    // After 20 seconds HttpClient cancels the request, which surfaces as a
                    // TaskCanceledException in the catch below.
                    using (var client = new HttpClient { 
                        Timeout = new TimeSpan(0,0,20)
                    })
                    using (var response = await client.GetAsync(apiUrl))
                    using (var content = response.Content)
                    {
                        JObject thisZenritix = null;

                        if (!response.IsSuccessStatusCode)
                        {
                            Insights.Track("GetSharedZenritixInfoFail", new System.Collections.Generic.Dictionary<string, string>() 
                                {
                                    { "ZenriTixID", whichGuid }
                            });
                            // Thrown after the failure is tracked with the guid, so the catch then
                            // sets ErrorOccurred and reports the exception as well.
                            throw new Exception("Non-success error code from GetSharedZenritixInfo");
                        }
                        var apiReturn = await content.ReadAsStringAsync();

                        thisZenritix = JObject.Parse(apiReturn);

                        // The manifest arrives as a JSON string inside the JSON record, so it
                        // needs a second deserialization.
                        var compiledManifest = (string)thisZenritix["EditableZenritix"]["Manifest"];

                        var manifest = Mvx.Resolve<IMvxJsonConverter>().DeserializeObject<ZenritixManifest>(compiledManifest);
                        ZenritixSummary.AppStatus parsedStatus;
                        // Parsing ignores case; an unrecognised status throws and ends in the
                        // error path.
                        if (!Enum.TryParse<ZenritixSummary.AppStatus>((string)thisZenritix["EditableZenritix"]["Status"], true, out parsedStatus))
                        {
                            throw new MvxException("Invalid state for shared zenritix");
                        }
                        // Deleted, Error and Locked items are flagged as errors with no selection;
                        // the return still runs the finally block.
                        if (parsedStatus == ZenritixSummary.AppStatus.Deleted || parsedStatus == ZenritixSummary.AppStatus.Error || parsedStatus == ZenritixSummary.AppStatus.Locked)
                        {
                            ErrorOccurred = true;
                            return;
                        }
                        // Name, icon and guid come from the manifest, while the version guid,
                        // profile, counters, rating and description come from the outer record.
                        var summary = new ZenritixSummary {
                            ZenritixName = manifest.Name,
                            IconGuid = manifest.CustomIconGuid,
                            ZenritixGuid = manifest.ZenritixGuid,
                            ZenritixVersionGuid = (string)thisZenritix["ZenritixAppVersion"],
                            ProfileGuid = (string)thisZenritix["EditableZenritix"]["ProfileId"],
                            NumLikes = (int)thisZenritix["EditableZenritix"]["NumberOfLikes"],
                            NumDownloads = (int)thisZenritix["EditableZenritix"]["NumberOfDownloads"],
                            AverageRating = (float)thisZenritix["EditableZenritix"]["AverageRating"],
                            ZenritixDescription = (string)thisZenritix["EditableZenritix"]["Description"]
                        };
                        SelectedZenritix = summary;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorOccurred = true;
                // Timeouts and cancellations still set ErrorOccurred but are not reported.
                if (ex is TimeoutException || ex is System.Threading.Tasks.TaskCanceledException)
                {
                    // do nothing
                }
                else
                {
                    Insights.Report(ex, Insights.Severity.Warning);
                }
                return;
            }
            finally
            {
                // Runs on every exit path (success, blocked status or exception), so the busy
                // indicator is always cleared.
                var hint = new BusyPresentationHint("", null) { IsBusy = false };
                this.ChangePresentation(hint);
            }
        }
        /// <summary>
        /// The view calls this to leave after an error, closing the view model the same way a
        /// dismiss message does.
        /// </summary>
        public void OnErrorAction()
        {
            Close(this);
        }
    }
}
