using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	/// <summary>
	/// ZenritixController ignores an empty target and throws before navigation is enabled.
	/// </summary>
	public class NavigationRequest : MvxMessage
	{
		public NavigationRequest (object sender, string targetPageGuid) : base(sender) 
		{
			TargetPageGuid = targetPageGuid;
		}
		public string TargetPageGuid { get; set;}
	}
}
