using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// ZenritixController clears its loading guard and loads this zenritix when it arrives.
	/// </summary>
	public class ZenritixReadyMessage : MvxMessage
	{
		public ZenritixReadyMessage(object sender, string whichZenritixGuid) : base (sender) 
		{
			RequestedGuid = whichZenritixGuid; 
		}
		public string RequestedGuid{ get; set;}
	}
}
