/*
 * Gathers what a push message screen shows: the stored messages for one app, plus the name and
 * icon guid of the controller's current app. The constructor keeps the push and repository
 * services and resolves the shared ZenritixController. Init then fills the three bound properties,
 * each of which raises a change notification when set.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.Services;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.ViewModels
{
    public class PushMessagesViewModel : MvxViewModel
    {
        private IPushMessageService _pushService;
        private List<PushMessageEntry> _messageList;
        private string _zenritixIconGuid;
        private string _zenritixName;
        private IZenritixRepositoryService _repoService;
        private ZenritixController _controller;

        /// <summary>
        /// Init replaces the list as a whole, so the view is notified of a new list but not of
        /// changes made inside it.
        /// </summary>
        public List<PushMessageEntry> MessageList
        {
            get {
                return _messageList;
            }
            set {
                _messageList = value;
                RaisePropertyChanged (() => MessageList);
            }
        }

        public string ZenritixIconGuid
        {
            get {
                return _zenritixIconGuid;
            }

            set {
                _zenritixIconGuid = value;
                RaisePropertyChanged (() => ZenritixIconGuid);
            }
        }

        public string ZenritixName
        {
            get {
                return _zenritixName;
            }

            set {
                _zenritixName = value;
                RaisePropertyChanged (() => ZenritixName);
            }
        }

        public PushMessagesViewModel(IPushMessageService pushService,IZenritixRepositoryService repoService)
        {
            _pushService = pushService;
            _repoService = repoService;
            // The controller is resolved from the container rather than injected, so it has to be
            // registered before this view model is built.
            _controller = Mvx.Resolve<ZenritixController> ();
        }

        /// <summary>
        /// whichZenritixGuid selects only the messages. Name and icon come from the controller's
        /// current app, so the two can refer to different apps.
        /// </summary>
        public void Init(string whichZenritixGuid)
        {

            var zenritix=new ZenritixSummary ();
            zenritix.ZenritixGuid = _controller.CurrentZenritixGuid;
            // GetZenritix fills the summary through ref, using the ZenritixGuid set just above as its key.
            _repoService.GetZenritix(ref zenritix);
            // The name is read from the summary in whatever state GetZenritix left it.
            ZenritixName = zenritix.ZenritixName;
            var downloadManager = Mvx.Resolve<IZenritixDownloaderService>();

            try
            {
                ZenritixIconGuid = zenritix.IconGuid;

            }
            catch (Exception e)
            {
                ZenritixIconGuid = null;
            }

            MessageList = _pushService.GetMessages(whichZenritixGuid);
        }

    }
}
