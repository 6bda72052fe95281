using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Messages
{
    /// <summary>
    /// ZenritixController publishes it on every reachability change the network service reports.
    /// </summary>
    public class ZenritixNetworkStateChangedMessage : MvxMessage
    {
		public ZenritixNetworkStateChangedMessage(object sender, bool isNowConnected) : base (sender) 
        {
			IsConnected = isNowConnected;
        }
        public bool IsConnected{ get; set;}
    }
}
