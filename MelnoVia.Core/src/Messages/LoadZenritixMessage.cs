using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// Carries only the guid of melnovia to load.
	/// </summary>
	public class LoadZenritixMessage : MvxMessage
	{
		public LoadZenritixMessage(object sender, string whichZenritixGuid) : base (sender) 
		{
			RequestedGuid = whichZenritixGuid; 
		}
		public string RequestedGuid{ get; set;}
	}
}
