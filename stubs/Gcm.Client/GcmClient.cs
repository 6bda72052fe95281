// Stand-in for the Gcm.Client component (Google Cloud Messaging client): registration gives this device a
// registration id kept in shared preferences and delivered through the app's GcmBroadcastReceiverBase subclass
// to its GcmServiceBase service, as GCM would. The host sends a push message by broadcasting
// Constants.INTENT_FROM_GCM_MESSAGE with the message's data as extras.
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Gcm.Client
{
	public static class Constants
	{
		public const string INTENT_FROM_GCM_REGISTRATION_CALLBACK = "com.google.android.c2dm.intent.REGISTRATION";
		public const string INTENT_FROM_GCM_LIBRARY_RETRY = "com.google.android.gcm.intent.RETRY";
		public const string INTENT_FROM_GCM_MESSAGE = "com.google.android.c2dm.intent.RECEIVE";
		public const string EXTRA_UNREGISTERED = "unregistered";
		public const string EXTRA_ERROR = "error";
		public const string EXTRA_REGISTRATION_ID = "registration_id";
		public const string EXTRA_SPECIAL_MESSAGE = "message_type";
		public const string VALUE_DELETED_MESSAGES = "deleted_messages";
		public const string EXTRA_TOTAL_DELETED = "total_deleted";
		public const string PERMISSION_GCM_INTENTS = "com.google.android.c2dm.permission.SEND";
	}

	public static class GcmClient
	{
		const string Prefs = "com.google.android.gcm", KeyRegId = "regId", KeySenders = "senderIds", KeyOnServer = "onServer";
		static ISharedPreferences P(Context c) => c.GetSharedPreferences(Prefs, FileCreationMode.Private);

		/// <summary>The stand-in device always has GCM.</summary>
		public static void CheckDevice(Context context) { }
		/// <summary>
		/// Does nothing here, whereas the library's CheckManifest throws when the app's manifest
		/// lacks the GCM permissions or the receiver declarations.
		/// </summary>
		public static void CheckManifest(Context context) { }

		/// <summary>Keeps the id of an earlier registration, else makes one; the answer arrives as a REGISTRATION broadcast.</summary>
		public static void Register(Context context, params string[] senderIds)
		{
			if (senderIds == null || senderIds.Length == 0 || senderIds.Any(string.IsNullOrEmpty)) throw new ArgumentException("No sender id");
			var regId = GetRegistrationId(context);
			// The id is made on the device and saved at once here, whereas the library asks Google
			// Play services for one and learns it from the REGISTRATION reply.
			if (regId == "") regId = "gcm-" + Guid.NewGuid().ToString("N");
			P(context).Edit().PutString(KeyRegId, regId).PutString(KeySenders, string.Join(",", senderIds)).Commit();
			context.SendBroadcast(new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK).PutExtra(Constants.EXTRA_REGISTRATION_ID, regId));
		}

		public static void UnRegister(Context context)
		{
			P(context).Edit().Remove(KeyRegId).Remove(KeyOnServer).Commit();
			context.SendBroadcast(new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK).PutExtra(Constants.EXTRA_UNREGISTERED, context.PackageName));
		}

		public static string GetRegistrationId(Context context) => P(context).GetString(KeyRegId, "");
		public static bool IsRegistered(Context context) => GetRegistrationId(context) != "";
		public static void SetRegisteredOnServer(Context context, bool flag) => P(context).Edit().PutBoolean(KeyOnServer, flag).Commit();
		public static bool IsRegisteredOnServer(Context context) => P(context).GetBoolean(KeyOnServer, false);
	}

	/// <summary>Hands each GCM intent to the TService service.</summary>
	public abstract class GcmBroadcastReceiverBase<TService> : BroadcastReceiver where TService : GcmServiceBase
	{
		public override void OnReceive(Context context, Intent intent) => GcmServiceBase.RunIntentInService(context, intent, typeof(TService));
	}

	public abstract class GcmServiceBase : IntentService
	{
		protected GcmServiceBase(params string[] senderIds) { SenderIds = senderIds; }
		public string[] SenderIds { get; }

		/// <summary>
		/// Starts the service without the wake lock that the library takes here and holds until the
		/// intent has been handled.
		/// </summary>
		public static void RunIntentInService(Context context, Intent intent, Type serviceType) =>
			context.StartService(new Intent(intent).SetClass(context, serviceType));

		protected override void OnHandleIntent(Intent intent)
		{
			var context = ApplicationContext;
			switch (intent.Action)
			{
				case Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK:
					var regId = intent.GetStringExtra(Constants.EXTRA_REGISTRATION_ID);
					var error = intent.GetStringExtra(Constants.EXTRA_ERROR);
					if (!string.IsNullOrEmpty(regId)) OnRegistered(context, regId);
					else if (intent.HasExtra(Constants.EXTRA_UNREGISTERED)) OnUnRegistered(context, intent.GetStringExtra(Constants.EXTRA_UNREGISTERED));
					else if (error != null && !OnRecoverableError(context, error)) OnError(context, error);
					break;
				case Constants.INTENT_FROM_GCM_MESSAGE:
					if (intent.GetStringExtra(Constants.EXTRA_SPECIAL_MESSAGE) == Constants.VALUE_DELETED_MESSAGES)
						OnDeletedMessages(context, int.TryParse(intent.GetStringExtra(Constants.EXTRA_TOTAL_DELETED), out var total) ? total : 0);
					else OnMessage(context, intent);
					break;
			}
		}

		protected abstract void OnMessage(Context context, Intent intent);
		protected virtual void OnDeletedMessages(Context context, int total) { }
		protected virtual bool OnRecoverableError(Context context, string errorId) => false;
		protected abstract void OnError(Context context, string errorId);
		protected abstract void OnRegistered(Context context, string registrationId);
		protected abstract void OnUnRegistered(Context context, string registrationId);
	}

	/// <summary>The library's generated resource ids, set by the application's Resource.UpdateIdValues.</summary>
	public partial class Resource
	{
		static Resource() { Android.Runtime.ResourceIdManager.UpdateIdValues(); }
		public partial class String
		{
			public static int library_name;
		}
	}
}
