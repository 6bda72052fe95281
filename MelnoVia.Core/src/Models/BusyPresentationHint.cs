using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// Shows (IsBusy true) or hides (IsBusy false) the busy dialog, with UserMessage as its title.
    /// ZenritixGuid names the app being opened, if any.
    /// </summary>
    public class BusyPresentationHint : MvxPresentationHint
    {
        public BusyPresentationHint()
        {
        }

        public BusyPresentationHint(string message) : this(message, null)
        {
        }

        public BusyPresentationHint(string message, string zenritixGuid)
        {
            UserMessage = message;
            ZenritixGuid = zenritixGuid;
        }

        public bool IsBusy { get; set; }
        public bool ShouldDismissCurrentView { get; set; }
        public string UserMessage { get; private set; }
        public string ZenritixGuid { get; private set; }
    }
}
