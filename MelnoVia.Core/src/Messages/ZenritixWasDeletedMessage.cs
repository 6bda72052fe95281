using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
    /// <summary>
    /// Names the removed zenritix by guid, with the same field as the delete request.
    /// </summary>
    public class ZenritixWasDeletedMessage : MvxMessage
    {
        public ZenritixWasDeletedMessage(object sender, string whichZenritixGuid) : base(sender)
        {
            DoomedZenritixGuid = whichZenritixGuid;
        }

        public string DoomedZenritixGuid { get; set; }
    }
}
