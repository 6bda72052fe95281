/*
 * Messenger message whose constructor sets three strings, a zenritix guid, a version and a
 * profile, each exposed as a settable property.
 */
using MvvmCross.Plugins.Messenger;

namespace MelnoVia.Core.Messages
{
	public class NativePreinstallMessage : MvxMessage
	{
		public NativePreinstallMessage (object sender, string whichZenritixGuid, string whichZenritixVersion, string whichProfile) : base (sender) 
		{
			RequestedGuid = whichZenritixGuid; 
			RequestedVersion = whichZenritixVersion;
			RequestedProfile = whichProfile;
		}
		public string RequestedGuid{ get; set;}
		public string RequestedVersion{ get; set;}
		public string RequestedProfile{ get; set;}
	}
}
