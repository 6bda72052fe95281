using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// ZenritixController dismisses the open zenritix and shows native startup.
	/// </summary>
	public class ForceReloadMessage : MvxMessage
	{
		public ForceReloadMessage (object sender) : base(sender) 
		{
		}
	}
}
