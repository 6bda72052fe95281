using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// ZenritixController publishes it for installed apprs being opened or shared.
	/// </summary>
	public class InstallOrUpdateZenritixMessage : MvxMessage
	{
		public InstallOrUpdateZenritixMessage(object sender, string whichZenritixGuid) : base (sender) 
		{
			RequestedGuid = whichZenritixGuid; 
		}
		public string RequestedGuid{ get; set;}
	}
}
