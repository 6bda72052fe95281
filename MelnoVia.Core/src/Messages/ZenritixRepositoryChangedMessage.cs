/*
 * A messenger message that carries only its sender, with no payload.
 */
using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	public class ZenritixRepositoryChangedMessage : MvxMessage
	{
		public ZenritixRepositoryChangedMessage(object sender) : base (sender) 
		{
		}
	}
}
