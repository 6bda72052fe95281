// Stand-in for Google Play Services base and location (Android.Gms.Common, .Common.Apis, .Location): availability
// as AndroidHost-side settings, a client that connects on the main thread, and geofencing that keeps the fences
// and sends their pending intent when the host reports a transition (GeofencingApiStandIn.Trigger) before they expire.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, ServiceInvalid = 9;
		public ConnectionResult(int errorCode) { ErrorCode = errorCode; }
		public int ErrorCode { get; }
	}

	public static class GooglePlayServicesUtil
	{
		/// <summary>What IsGooglePlayServicesAvailable answers (a ConnectionResult code); set by the host.</summary>
		public static int Availability { get; set; } = ConnectionResult.Success;
		/// <summary>
		/// Returns only the host-set Availability and ignores the context, whereas Play Services
		/// checks the device's installed services.
		/// </summary>
		public static int IsGooglePlayServicesAvailable(Context context) => Availability;
		public static bool IsUserRecoverableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired
			|| errorCode == ConnectionResult.ServiceDisabled || errorCode == ConnectionResult.ServiceInvalid;
		/// <summary>Opens Google Play Services' page in the store app.</summary>
		public static PendingIntent GetErrorPendingIntent(int errorCode, Context context, int requestCode) =>
			errorCode == ConnectionResult.Success ? null : PendingIntent.GetActivity(context, requestCode,
				new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=com.google.android.gms")), 0);
	}
}

namespace Android.Gms.Common.Apis
{
	public class Api : Java.Lang.Object { internal Api() { } }
	public class Statuses : Java.Lang.Object { public Statuses(int statusCode) { StatusCode = statusCode; } public int StatusCode { get; } public bool IsSuccess => StatusCode <= 0; }

	/// <summary>Connect reports OnConnected from the main thread (or OnConnectionFailed when Play Services is
	/// unavailable per GooglePlayServicesUtil.Availability).</summary>
	public class GoogleApiClient : Java.Lang.Object
	{
		public interface IConnectionCallbacks : IJavaObject { void OnConnected(Bundle connectionHint); void OnConnectionSuspended(int cause); }
		public interface IOnConnectionFailedListener : IJavaObject { void OnConnectionFailed(ConnectionResult result); }

		readonly List<IConnectionCallbacks> _callbacks;
		readonly List<IOnConnectionFailedListener> _failed;
		GoogleApiClient(Builder b) { _callbacks = b.Callbacks; _failed = b.Failed; }
		public bool IsConnected { get; private set; }
		public bool IsConnecting { get; private set; }

		public void Connect()
		{
			if (IsConnected || IsConnecting) return;
			IsConnecting = true;
			AndroidHost.Post(() =>
			{
				if (!IsConnecting) return;
				IsConnecting = false;
				var code = GooglePlayServicesUtil.Availability;
				if (code == ConnectionResult.Success) { IsConnected = true; foreach (var c in _callbacks.ToList()) c.OnConnected(null); }
				else foreach (var l in _failed.ToList()) l.OnConnectionFailed(new ConnectionResult(code));
			});
		}
		public void Disconnect() { IsConnected = false; IsConnecting = false; }

		public class Builder : Java.Lang.Object
		{
			internal readonly List<IConnectionCallbacks> Callbacks = new List<IConnectionCallbacks>();
			internal readonly List<IOnConnectionFailedListener> Failed = new List<IOnConnectionFailedListener>();
			public Builder(Context context) { }
			public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { Callbacks.Add(listener); return this; }
			public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) { Failed.Add(listener); return this; }
			/// <summary>
			/// The Api argument is ignored, whereas the real builder records each added API for the
			/// client to connect to.
			/// </summary>
			public Builder AddApi(Api api) => this;
			public GoogleApiClient Build() => new GoogleApiClient(this);
		}
	}
}

namespace Android.Gms.Location
{
	public interface IGeofence : IJavaObject { string RequestId { get; } }

	public static class Geofence
	{
		public const int GeofenceTransitionEnter = 1, GeofenceTransitionExit = 2, GeofenceTransitionDwell = 4;
	}

	public static class GeofenceStatusCodes
	{
		public const int Success = 0, GeofenceNotAvailable = 1000, GeofenceTooManyGeofences = 1001, GeofenceTooManyPendingIntents = 1002;
	}

	public sealed class GeofenceBuilder : Java.Lang.Object
	{
		readonly Fence _f = new Fence();
		public GeofenceBuilder SetRequestId(string requestId) { _f.RequestId = requestId; return this; }
		public GeofenceBuilder SetCircularRegion(double latitude, double longitude, float radius) { _f.Latitude = latitude; _f.Longitude = longitude; _f.Radius = radius; return this; }
		public GeofenceBuilder SetExpirationDuration(long durationMillis) { _f.ExpirationDuration = durationMillis; return this; }
		public GeofenceBuilder SetTransitionTypes(int transitionTypes) { _f.TransitionTypes = transitionTypes; return this; }
		public IGeofence Build()
		{
			// Only the request ID is checked here, whereas Play Services' builder also throws
			// IllegalArgumentException when the circular region, the transition types or the
			// expiration duration were not set.
			if (_f.RequestId == null) throw new Java.Lang.IllegalArgumentException("Request ID not set.");
			return (Fence)_f.Copy();
		}
	}

	/// <summary>A built geofence.</summary>
	public sealed class Fence : Java.Lang.Object, IGeofence
	{
		public string RequestId { get; internal set; }
		public double Latitude { get; internal set; }
		public double Longitude { get; internal set; }
		public float Radius { get; internal set; }
		public long ExpirationDuration { get; internal set; }
		/// <summary>When the fence was added plus ExpirationDuration (a negative duration never expires).</summary>
		internal DateTime ExpiresAt { get; set; }
		public int TransitionTypes { get; internal set; }
		internal object Copy() => MemberwiseClone();
	}

	public sealed class GeofencingRequest : Java.Lang.Object
	{
		public const int InitialTriggerEnter = 1, InitialTriggerExit = 2, InitialTriggerDwell = 4;
		GeofencingRequest() { }
		public IList<IGeofence> Geofences { get; private set; }
		public int InitialTrigger { get; private set; }

		public sealed class Builder : Java.Lang.Object
		{
			readonly List<IGeofence> _fences = new List<IGeofence>();
			int _trigger = InitialTriggerEnter | InitialTriggerDwell;
			public Builder SetInitialTrigger(int initialTrigger) { _trigger = initialTrigger; return this; }
			public Builder AddGeofences(IList<IGeofence> geofences) { _fences.AddRange(geofences); return this; }
			public GeofencingRequest Build() => _fences.Count == 0 ? throw new Java.Lang.IllegalArgumentException("No geofence has been added to this request.") : new GeofencingRequest { Geofences = _fences.ToList(), InitialTrigger = _trigger };
		}
	}

	public interface IGeofencingApi : IJavaObject
	{
		Task<Statuses> AddGeofencesAsync(GoogleApiClient client, GeofencingRequest geofencingRequest, PendingIntent pendingIntent);
		Task<Statuses> RemoveGeofencesAsync(GoogleApiClient client, IList<string> geofenceRequestIds);
	}

	/// <summary>Keeps registered geofences with their pending intents. Trigger is the host's way of moving the device
	/// in or out of a fence.</summary>
	public sealed class GeofencingApiStandIn : Java.Lang.Object, IGeofencingApi
	{
		internal const string ExtraTransition = "gms.geofence.transition", ExtraIds = "gms.geofence.ids", ExtraError = "gms.geofence.error";
		public List<(IGeofence Geofence, PendingIntent Intent)> Registered { get; } = new List<(IGeofence, PendingIntent)>();

		static void Check(GoogleApiClient client) { if (!client.IsConnected) throw new Java.Lang.IllegalStateException("GoogleApiClient is not connected yet."); }

		public Task<Statuses> AddGeofencesAsync(GoogleApiClient client, GeofencingRequest request, PendingIntent pendingIntent)
		{
			// The request's InitialTrigger is ignored, so adding a fence never fires at once for a
			// device already inside it. Play Services can fire immediately and caps geofences per
			// app, while this always reports Success.
			Check(client);
			lock (Registered)
				foreach (var g in request.Geofences)
				{
					Registered.RemoveAll(r => r.Geofence.RequestId == g.RequestId);
					var fence = (Fence)g;
					fence.ExpiresAt = fence.ExpirationDuration < 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(fence.ExpirationDuration);
					Registered.Add((g, pendingIntent));
				}
			return Task.FromResult(new Statuses(GeofenceStatusCodes.Success));
		}

		public Task<Statuses> RemoveGeofencesAsync(GoogleApiClient client, IList<string> geofenceRequestIds)
		{
			Check(client);
			// Request IDs with no matching fence are skipped, and the call still reports Success.
			lock (Registered) Registered.RemoveAll(r => geofenceRequestIds.Contains(r.Geofence.RequestId));
			return Task.FromResult(new Statuses(GeofenceStatusCodes.Success));
		}

		/// <summary>Sends each matching fence's pending intent with the transition, as Play Services does.</summary>
		public void Trigger(string requestId, int transition)
		{
			List<(IGeofence Geofence, PendingIntent Intent)> hits;
			lock (Registered)
			{
				Registered.RemoveAll(r => ((Fence)r.Geofence).ExpiresAt <= DateTime.Now);
				hits = Registered.Where(r => r.Geofence.RequestId == requestId && (((Fence)r.Geofence).TransitionTypes & transition) != 0).ToList();
			}
			foreach (var group in hits.GroupBy(h => h.Intent))
				group.Key.Send(Application.Context, 0, new Intent().PutExtra(ExtraTransition, transition).PutExtra(ExtraIds, group.Select(h => h.Geofence.RequestId).ToArray()));
		}

		internal IGeofence Find(string id) { lock (Registered) return Registered.Select(r => r.Geofence).FirstOrDefault(g => g.RequestId == id); }
	}

	public static class LocationServices
	{
		public static Api API { get; } = new Api();
		public static IGeofencingApi GeofencingApi { get; } = new GeofencingApiStandIn();
	}

	public sealed class GeofencingEvent : Java.Lang.Object
	{
		GeofencingEvent() { }
		public static GeofencingEvent FromIntent(Intent intent)
		{
			var api = (GeofencingApiStandIn)LocationServices.GeofencingApi;
			var ids = intent.GetStringArrayExtra(GeofencingApiStandIn.ExtraIds) ?? new string[0];
			return new GeofencingEvent
			{
				ErrorCode = intent.GetIntExtra(GeofencingApiStandIn.ExtraError, -1),
				GeofenceTransition = intent.GetIntExtra(GeofencingApiStandIn.ExtraTransition, -1),
				TriggeringGeofences = ids.Select(id => api.Find(id) ?? new GeofenceBuilder().SetRequestId(id).Build()).ToList()
			};
		}
		public int ErrorCode { get; private set; }
		public bool HasError => ErrorCode != -1;
		public int GeofenceTransition { get; private set; }
		public IList<IGeofence> TriggeringGeofences { get; private set; }
	}
}
