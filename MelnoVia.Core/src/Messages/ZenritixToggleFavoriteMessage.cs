/*
 * Messenger message carrying one zenritix id, whose protected setter leaves only the constructor
 * or subclasses able to set it.
 */
using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	public class ZenritixToggleFavoriteMessage : MvxMessage
	{
		public string ZenritixIdToToggle{ get; protected set;}

		public ZenritixToggleFavoriteMessage (object sender, string whichZenritix) : base(sender) 
		{
			ZenritixIdToToggle = whichZenritix;
		}
	}
}
