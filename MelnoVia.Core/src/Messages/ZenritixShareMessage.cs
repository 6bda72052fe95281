using MvvmCross.Plugins.Messenger;


namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// ZenritixController opens the shared zenritix, or its details page if it is not installed.
	/// </summary>
	public class ZenritixShareMessage : MvxMessage
	{
		public ZenritixShareMessage (object sender, string sharedGuid) : base(sender)
        {
			SharedGuid = sharedGuid;
		}

		public string SharedGuid{ get; private set;}
	}
}
