/*
 * Messenger message naming a zenritix by guid together with a ZenritixSummary.AppStatus, which
 * defaults to Published when the constructor's status argument is omitted.
 */
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Messages
{
	public class ZenritixFailedMessage : MvxMessage
	{
		public ZenritixFailedMessage(object sender, string whichZenritixGuid, ZenritixSummary.AppStatus whichStatus = ZenritixSummary.AppStatus.Published) : base (sender) 
		{
			RequestedGuid = whichZenritixGuid;
			AppStatus = whichStatus;
		}
		public string RequestedGuid{ get; set;}
		public ZenritixSummary.AppStatus AppStatus{ get; set; }
	}
}
