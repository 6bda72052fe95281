/*
 * A messenger message that carries only its sender.
 */
using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	public class DismissModalMessage : MvxMessage
	{
		public DismissModalMessage (object sender) : base(sender) 
		{
		}
	}
}
