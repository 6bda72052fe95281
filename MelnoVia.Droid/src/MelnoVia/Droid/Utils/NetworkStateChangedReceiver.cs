/*
 * Forwards every broadcast it receives, whatever the intent, to NetworkService; that property must
 * be set first, or OnReceive throws.
 */
using Android.Content;
using Android.Net;
using MelnoVia.Droid.Services;

namespace MelnoVia.Droid.Utils
{
    public class NetworkStateChangedReceiver : BroadcastReceiver
    {
        public DroidZenritixNetworkService NetworkService { get; set; }

        public override void OnReceive(Context context, Intent intent)
        {
            NetworkService.NetworkStateChanged();
        }
    }
}
