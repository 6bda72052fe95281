using Android.App;
using Android.Content;
using Gcm.Client;

namespace MelnoVia.Droid.App
{
	/// <summary>
	/// Hands the GCM intents (registration, retry, message) to GcmService.
	/// </summary>
	[BroadcastReceiver (Permission = Constants.PERMISSION_GCM_INTENTS)]
	[IntentFilter (new[] { Constants.INTENT_FROM_GCM_MESSAGE }, Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter (new[] { Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK }, Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter (new[] { Constants.INTENT_FROM_GCM_LIBRARY_RETRY }, Categories = new[] { "@PACKAGE_NAME@" })]
	public class GcmBroadcastReceiver : GcmBroadcastReceiverBase<GcmService>
	{
		/// <summary>
		/// Set from the config file's push sender id.
		/// </summary>
		public static string[] SENDER_IDS;
	}
}
