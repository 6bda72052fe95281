using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// Carries the whole summary of the tapped zenritix, not just its guid.
	/// </summary>
	public class ZenritixTappedMessage : MvxMessage
	{
		public ZenritixTappedMessage(object sender, ZenritixSummary whichZenritix) : base (sender) 
		{
			TappedZenritixSummary = whichZenritix;
		}
		public ZenritixSummary TappedZenritixSummary{ get; set;}
	}
}
