using System;
using Android.App;
using Android.Locations;
using Android.OS;
using Android.Provider;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using SharedProject.Droid.App;
using MelnoVia.Core.Services;
using Console = System.Console;

namespace SharedProject.Droid.Services
{
    /// <summary>
    /// Android specific implementation of IZenritixLocationService
    /// </summary>
	public class DroidZenritixLocationService : LocationPortabilityLayer, IZenritixLocationService
    {
        private LocationManager _locationManager;

        /// <summary>
        /// Get if location services are available to use
        /// </summary>
        public bool LocationTrackingEnabled
        {
            get
            {
                //wait for the location manager to be ready
                if (_locationManager == null)
                {
                    // The manager is created lazily on first use and kept for later checks.
                    _locationManager = LocationManager.FromContext(Application.Context);
                }

                //check for either the network or the gps provider
                return _locationManager.IsProviderEnabled(LocationManager.NetworkProvider) ||
                    _locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            }
        }

        /// <summary>
        /// Override and ensure the Geofences are removing the section requested.
        /// </summary>
        /// <param name="whichId"></param>
        public override void RemoveLocation(string whichId)
        {
            base.RemoveLocation(whichId);

            //make sure no geofences remain for this region
            Geofences.Remove(whichId);
        }//RemoveLocation()
    }//class

}
