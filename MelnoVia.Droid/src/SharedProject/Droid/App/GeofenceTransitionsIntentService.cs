using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Location;
using Android.Locations;
using MelnoVia.Core;

namespace SharedProject.Droid.App 
{
    /// <summary>
    /// Multi-thrated service to handle listening in for any Geofences that are triggered
    /// </summary>
    [Service]
    class GeofenceTransitionsIntentService : IntentService
    {

        /// <summary>
        /// Guards lazy creation and release of the wake lock shared by all service instances.
        /// </summary>
        static object LOCK = new object();

        private const string WakelockKey = "ZenritixLock";

        private static PowerManager.WakeLock _wakeLock;

        /// <summary>
        /// Android entry point for how we would like to handle an intent.
        /// </summary>
        /// <param name="intent">the Android received Intent, to parse and act on</param>
        protected override void OnHandleIntent(Intent intent)
        {
            lock (LOCK)
            {
                if (_wakeLock == null)
                {
                    var mgr = PowerManager.FromContext(Application.Context);
                    _wakeLock = mgr.NewWakeLock(WakeLockFlags.Partial, WakelockKey);
                }
            }

            // Keeps the CPU awake while the event is handled. Every exit path after this must call
            // Unlock.
            _wakeLock.Acquire();

            
            var geoEvent = GeofencingEvent.FromIntent(intent);

            // On an error no notification is made, but the wake lock is still released.
            if (geoEvent.HasError)
            {
                Unlock();
                return;
            }

            // Get the transition type.
            var geofenceTransition = geoEvent.GeofenceTransition;

            // Test that the reported transition was of interest.
            if (geofenceTransition == Geofence.GeofenceTransitionEnter)
            {
                // Get the geofences that were triggered. A single event can trigger multiple geofences.
                IList<IGeofence> geofences = geoEvent.TriggeringGeofences;

                // One geo notification is posted per triggering geofence. All use the same id and
                // extras, so later ones replace earlier ones.
                foreach(var geofence in geofences)
                {
                    ZenritixNotification.CreateGeo(ApplicationContext, intent.Extras);
                }                
            }

            Unlock();
        }

        /// <summary>
        /// A partial wake lock is reference-counted by default, so each Acquire needs a matching
        /// Release.
        /// </summary>
        private static void Unlock()
        {
            lock (LOCK)
            {
                if (_wakeLock != null)
                {
                    _wakeLock.Release();
                }
            }

        }

        /// <summary>
        /// Convert the status code into something a bit more human readable
        /// </summary>
        /// <param name="errorCode">the error code provided by the system</param>
        /// <returns></returns>
        public static string GetErrorString(int errorCode)
        {
            // Codes not listed here fall back to a generic message.
            switch (errorCode)
            {
                case GeofenceStatusCodes.GeofenceNotAvailable:
                    return "Geofence is not currently available.";
                case GeofenceStatusCodes.GeofenceTooManyGeofences:
                    return "Too many geofences have been added.";
                case GeofenceStatusCodes.GeofenceTooManyPendingIntents:
                    return "Too many pending intents are unresolved.";
                default:
                    return "Unknown issue.";
            }
        }//GetErrorString()
    }
}
