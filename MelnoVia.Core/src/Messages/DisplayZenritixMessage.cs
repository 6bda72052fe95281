using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// ZenritixController publishes it just before showing a loaded zenritix's root page.
	/// </summary>
	public class DisplayZenritixMessage : MvxMessage
	{
		public string RequestedGuid { get; set;}

		public DisplayZenritixMessage (object sender, string whichZenritixGuid) : base (sender)
		{
			RequestedGuid = whichZenritixGuid;
		}
	}
}
