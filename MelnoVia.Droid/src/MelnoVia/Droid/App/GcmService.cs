using System.Collections.Generic;
using Android.App;
using Android.Content;
using Gcm.Client;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using SharedProject.Droid.App;
using SharedProject.Droid.Extensions;

namespace MelnoVia.Droid.App
{
	/// <summary>
	/// Receives what GCM sends through GcmBroadcastReceiver: the registration of this device and
	/// the push messages. The device is subscribed to one tag per installed mini-app.
	/// </summary>
	[Service]
	public class GcmService : GcmServiceBase
	{
		/// <summary>
		/// Kept in a field, because the messenger holds its subscribers weakly.
		/// </summary>
		private static MvxSubscriptionToken _repositoryToken;

		/// <summary>
		/// The tags of the last registration on the push server.
		/// </summary>
		public static List<string> SubscriptionTags { get; private set; }

		public GcmService () : base (GcmBroadcastReceiver.SENDER_IDS)
		{
		}

		/// <summary>
		/// Registers this device with GCM for the configured sender ids. The registration id comes
		/// back to OnRegistered.
		/// </summary>
		public static void Register (Context context)
		{
			GcmClient.CheckDevice (context);
			GcmClient.CheckManifest (context);
			GcmClient.Register (context, GcmBroadcastReceiver.SENDER_IDS);
		}

		/// <summary>
		/// Needs the messenger, so it runs after the plug-ins are loaded. Each install or removal
		/// of a mini-app registers again, so the subscription tags follow the installed mini-apps.
		/// </summary>
		public static void RegisterWithMessageBus ()
		{
			_repositoryToken = Mvx.Resolve<IMvxMessenger> ().Subscribe<ZenritixRepositoryChangedMessage> (message => Register (Application.Context));
		}

		protected override void OnRegistered (Context context, string registrationId)
		{
			SubscriptionTags = Mvx.Resolve<IPushMessageService> ().GetPushSubscriptionTags ();
			GcmClient.SetRegisteredOnServer (context, true);
		}

		protected override void OnUnRegistered (Context context, string registrationId)
		{
			SubscriptionTags = null;
			GcmClient.SetRegisteredOnServer (context, false);
		}

		/// <summary>
		/// A message that carries a place (the keys of a push region record) sets a geofence;
		/// any other is shown as a notification.
		/// </summary>
		protected override void OnMessage (Context context, Intent intent)
		{
			var extras = intent.Extras;
			if (extras.ToRecord () != null) {
				Geofences.Add (extras);
			} else {
				ZenritixNotification.CreateDefault (context, extras);
			}
		}

		protected override void OnError (Context context, string errorId)
		{
			// Nothing to do: the device stays unregistered until the next Register.
		}
	}
}
