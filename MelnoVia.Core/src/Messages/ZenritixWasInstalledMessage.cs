using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
    /// <summary>
    /// Carries the installed zenritix's guid in NewZenritixGuid.
    /// </summary>
    public class ZenritixWasInstalledMessage : MvxMessage
    {
        public ZenritixWasInstalledMessage(object sender, string whichZenritixGuid) : base (sender) 
        {
			NewZenritixGuid = whichZenritixGuid;
        }
        public string NewZenritixGuid{ get; set;}
    }
}
