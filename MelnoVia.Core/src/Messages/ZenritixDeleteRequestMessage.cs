using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
    /// <summary>
    /// Asks for melnovia with this guid to be deleted.
    /// </summary>
    public class ZenritixDeleteRequestMessage : MvxMessage
    {
        public ZenritixDeleteRequestMessage(object sender, string whichZenritixGuid) : base(sender)
        {
            DoomedZenritixGuid = whichZenritixGuid;
        }

        public string DoomedZenritixGuid { get; set; }
    }
}
