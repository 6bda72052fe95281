/*
 * Schedules geofences for location records. Add sets a wake-up alarm at the bundle's "StartTime"
 * that starts AlarmEventIntentService with the same extras. That service connects the Google API
 * client and registers an enter-only circular geofence built from those extras, which reports
 * transitions to GeofenceTransitionsIntentService. A single lazily created instance owns the
 * client, the alarm manager and a queue of calls made while connecting. OnConnected replays that
 * queue; suspension or failure discards it.
 */
using System;
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Gms.Location;
using Android.Locations;
using Android.Gms.Common.Apis;

using MelnoVia.Core.Models;
using MelnoVia.Core.Util;

using SharedProject.Droid.Extensions;
using MelnoVia.Core;
using SharedProject.Droid.Experimental;
using SharedProject.Droid.ViewModels.Main;

namespace SharedProject.Droid.App
{
	public class Geofences : Java.Lang.Object, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener
	{
		readonly GoogleApiClient _apiClient;
		/// <summary>
		/// Set by Init and cleared by every connection callback; Remove and SetGeofence queue work
		/// only while it is true.
		/// </summary>
		Boolean IsConnecting;
		/// <summary>
		/// Deferred calls that need a connected client; every access locks the list itself.
		/// </summary>
		List<System.Action> PendingActionsNeedConnection;
		AlarmManager _alarmManager;

		private static Geofences _instance;

		private Geofences()
		{
			_apiClient = new GoogleApiClient.Builder(Application.Context)
				.AddConnectionCallbacks(this)
				.AddOnConnectionFailedListener(this)
				.AddApi(LocationServices.API)
				.Build();
			IsConnecting = false;
			PendingActionsNeedConnection = new List<System.Action>();

			_alarmManager = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
		}

		/// <summary>
		/// Connecting is asynchronous, so the flag is set right after Connect; calls made before
		/// OnConnected are then queued instead of dropped.
		/// </summary>
		public static void Init()
		{
			Instance._apiClient.Connect();
			Instance.IsConnecting = true;
		}

		public static void Recycle()
		{
			Instance._apiClient.Disconnect();
		}

		private static Geofences Instance
		{
			get
			{
				if (_instance == null)
				{ 
					_instance = new Geofences();
				}

				return _instance;
			}
		}

		/// <summary>
		/// When the client is neither connected nor connecting, the removal is dropped without any
		/// result; while connecting it is queued and replayed with the same id.
		/// </summary>
		public static async void Remove(string geofenceId)
		{
			if (!Instance._apiClient.IsConnected)
			{
				if (Instance.IsConnecting)
				{
					lock (Instance.PendingActionsNeedConnection) Instance.PendingActionsNeedConnection.Add(() => Remove(geofenceId));
				}
				return;
			}

			var result = await LocationServices.GeofencingApi.RemoveGeofencesAsync(Instance._apiClient, new List<string>() { geofenceId });
			HandleResult(result);
		}
		

		public static void Add(Bundle locationBundle)
		{
			if (locationBundle == null) return;

			Intent intent = new Intent(Application.Context, typeof(AlarmEventIntentService));
			intent.PutExtras(locationBundle);
			// The request code is the current time in seconds, rounded: 12345678 ms gives 12346.
			// Adds in the same second share the code, and UpdateCurrent puts the newer extras into
			// that PendingIntent.
			PendingIntent pending = PendingIntent.GetService(Application.Context, (Int32)Math.Round(DateTime.Now.ToMillis() / (decimal)1000.0, 0), intent, PendingIntentFlags.UpdateCurrent);
			// The alarm fires at the bundle's "StartTime", and RtcWakeup wakes the device to
			// deliver it.
			Instance._alarmManager.Set(AlarmType.RtcWakeup, locationBundle.GetDateTime("StartTime").ToMillis(), pending);
		}

		private static async void SetGeofence(global::Android.Gms.Location.IGeofence geofence, PendingIntent intent)
		{
			if (geofence == null) return;

			if (!Instance._apiClient.IsConnected)
			{
				if (Instance.IsConnecting)
				{
					lock (Instance.PendingActionsNeedConnection) Instance.PendingActionsNeedConnection.Add(() => SetGeofence(geofence, intent));
				}
				return;
			}

			var result = await LocationServices.GeofencingApi.AddGeofencesAsync(Instance._apiClient, GetGeofencingRequest(geofence), intent);
			// The client is disconnected once the add completes, so a later call needs Init again
			// to connect.
			Recycle();
			HandleResult(result);
		}
		
		private static void HandleResult(Statuses status)
		{
			var test = status.IsSuccess;
		}

		private static GeofencingRequest GetGeofencingRequest(global::Android.Gms.Location.IGeofence geofence)
		{
			GeofencingRequest.Builder builder = new GeofencingRequest.Builder();
			// With this initial trigger, a device already inside the circle gets an enter event as
			// soon as the geofence is registered.
			builder.SetInitialTrigger(GeofencingRequest.InitialTriggerEnter);
			builder.AddGeofences(new List<global::Android.Gms.Location.IGeofence>() { geofence });
			return builder.Build();
		}

		private static PendingIntent GetGeofencePendingIntent(Bundle extras = null)
		{
			Intent intent = new Intent(Application.Context, typeof(GeofenceTransitionsIntentService));
			if (extras != null && !extras.IsEmpty)
			{
				intent.PutExtras(extras);
			}

			// Request code 0 and UpdateCurrent make every call here return one shared
			// PendingIntent, whose extras become those of the latest non-empty bundle.
			return PendingIntent.GetService(Application.Context, 0, intent, PendingIntentFlags.UpdateCurrent);
		}

		/// <summary>
		/// Returns null for a null or expired record. The duration is the time left: an expiry
		/// 90000 ms after now gives 90000.
		/// </summary>
		public static global::Android.Gms.Location.IGeofence CreateGeofence(PushRegionRecord record)
		{
			if (record == null || record.IsExpired)
				return null;

			return new global::Android.Gms.Location.GeofenceBuilder().SetRequestId(record.Identifier)
				.SetCircularRegion(record.latitude, record.longitude, record.distance)
				.SetExpirationDuration(record.Expiration.ToMillis() - DateTime.Now.ToMillis())
				.SetTransitionTypes(global::Android.Gms.Location.Geofence.GeofenceTransitionEnter)
				.Build();
		}

		/// <summary>
		/// Unlike the record overload, this one does not check for expiry before building.
		/// </summary>
		public static global::Android.Gms.Location.IGeofence CreateGeofence(Bundle locationBundle)
		{
			if (locationBundle == null)
				return null;

			var record = locationBundle.ToRecord();
			return new global::Android.Gms.Location.GeofenceBuilder().SetRequestId(record.Identifier)
				.SetCircularRegion(record.latitude, record.longitude, record.distance)
				.SetExpirationDuration(record.Expiration.ToMillis() - DateTime.Now.ToMillis())
				.SetTransitionTypes(global::Android.Gms.Location.Geofence.GeofenceTransitionEnter)
				.Build();
		}


		public void OnConnected(Bundle connectionHint)
		{
			IsConnecting = false;
			// Queued actions run in the order they were added, and now see a live connection. The
			// lock keeps an action queued from a worker thread from being cleared without running.
			lock (PendingActionsNeedConnection)
			{
				foreach (var action in PendingActionsNeedConnection)
				{
					action();
				}
				PendingActionsNeedConnection.Clear();
			}
		}

		/// <summary>
		/// Queued calls are discarded rather than kept for a reconnection.
		/// </summary>
		public void OnConnectionSuspended(int cause)
		{
			IsConnecting = false;
			lock (PendingActionsNeedConnection) PendingActionsNeedConnection.Clear();
		}

		public void OnConnectionFailed(global::Android.Gms.Common.ConnectionResult result)
		{
			IsConnecting = false;
			lock (PendingActionsNeedConnection) PendingActionsNeedConnection.Clear();
		}

		[Service]
		class AlarmEventIntentService : IntentService
		{
			protected override void OnHandleIntent(Intent intent)
			{
				// Init has to come first: it sets IsConnecting, so SetGeofence queues its work
				// until the client connects instead of dropping it.
				Geofences.Init();
				Geofences.SetGeofence(Geofences.CreateGeofence(intent.Extras), Geofences.GetGeofencePendingIntent(intent.Extras));
			}
		}
	}
}
