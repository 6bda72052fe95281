/*
 * Gives page view models error capture and navigation. ZenritixViewModelCanError's OnError hands
 * out a handler: with none assigned, a default that stores an Error in CachedError; with one
 * assigned, that handler, and reading it clears CachedError. ZenritixViewModelBase resolves the
 * messenger on construction and copies a page's display name in Init. NavCommand publishes
 * NavigationRequest messages.
 */
using System;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.JSONClasses;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System.Windows.Input;
using MelnoVia.Core.Messages;

namespace MelnoVia.Core.ViewModels
{
    public abstract class ZenritixViewModelCanError : MvxViewModel
    {
		public Error CachedError
		{
			get;
			set;
		}


		private Action<Level, string> _onError;

		public Action<Level, string> OnError
        {
            get 
			{
				// Each read while unset builds a new lambda. Errors reported through it overwrite
				// CachedError, so only the latest is kept.
				if (_onError == null)
                    return (level, message) =>
                    {
                        CachedError = new Error(level, message);
                    };
                
                // if we have set new value, clear out cached error
                CachedError = null;
                return _onError;
            }
            set { _onError = value; }
        }
    }

	public class Error {
		public Level Level
		{
			get;
			private set;
		}

		public string Message
		{
			get;
			private set;
		}

		public Error(Level level, string message) {
			Level = level;
			Message = message;
		}
	}

    public class ZenritixViewModelBase : ZenritixViewModelCanError
    {
        protected IMvxMessenger MessageBus;
        public ZenritixViewModelBase()
        {
            MessageBus = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
        }

        private MvxCommand<ClickableIcon> _navCommand;

        public PageHeader HeaderConfig { get; set; }

        public string DisplayName { get; set; }

        public virtual void Init(ZenritixPage pageData)
        {
            if (pageData == null)
                return;

            // A null page or a null DisplayName leaves the current DisplayName unchanged.
            if (pageData.DisplayName != null)
               DisplayName = pageData.DisplayName;
     
        }

        public virtual void UnsubscribeAll()
        {
            // default implementation is to do nothing because VM base doesn't support any subscriptions
        }

        public System.Windows.Input.ICommand NavCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                _navCommand = _navCommand ?? new MvxCommand<ClickableIcon>(DoNavCommand);
                return _navCommand;
            }
        }

        private void DoNavCommand(ClickableIcon icon)
        {
   
            // Publishes with the icon's LinkedTo value as the destination.
            MessageBus.Publish(new NavigationRequest(this, icon.LinkedTo));
        }
    }
}
