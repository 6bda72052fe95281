/*
 * Shows a map of the view model's place. LayoutMode 1 selects the view_map layout; any other mode
 * selects the static layout. The fragment forwards its lifecycle calls (create, resume, pause,
 * destroy, save state, low memory) to the contained map view. It requests the map asynchronously
 * with itself as the callback. OnMapReady copies latitude, longitude, radius and place name to the
 * view, or marks the location invalid when no map is delivered. When Play services report a
 * user-recoverable problem, tapping the overlay starts the resolution intent. The options menu
 * adds Share and Navigate items.
 */
using Java.Lang;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.Platform;
using MvvmCross.Core.Views;
using MvvmCross.Binding.Droid.BindingContext;
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Runtime;

using MelnoVia.Droid.ViewsCustom;
using Android.Widget;
using Android.Util;
using Android.Views.Animations;
using System.Timers;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Common;
using Android.Util;
using Android.Content;
using Android.Locations;
using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;
using Android.Net;
 
namespace MelnoVia.Droid.Views
{
    public class MapScreenFragment : BaseFragment, IOnMapReadyCallback
    {
        MapDerivedView _mapView;
        public MapScreenFragment()
        {
            IsScrollPage = false;
        }

        public override void OnResume()
        {
            // _mapView is null until OnCreateView has run. The map view is resumed before the base
            // fragment.
            if (_mapView != null) { _mapView.OnResume(); }
            base.OnResume();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Initializes the Maps API before the map view is created and used.
            MapsInitializer.Initialize(Activity);

            // Inflates through the activity's binding context, not the fragment's own.
            View view = (Activity as IMvxBindingContextOwner)
                .BindingInflate(((MapScreenViewModel)ViewModel).LayoutMode==1
					? Resource.Layout.view_map : Resource.Layout.view_map_static, null);

			_mapView = view.FindViewById<MapDerivedView>(Resource.Id.map_view);

			_mapView.WindowManager = Activity.WindowManager;

            if (_mapView != null)
            {
                // The map view must receive OnCreate with the saved state before GetMapAsync is
                // called.
                _mapView.OnCreate(savedInstanceState);
				_mapView.GetMapAsync(this);
            }

            // From http://stackoverflow.com/questions/14049811/google-maps-android-api-v2-how-to-check-if-user-has-google-play-services-install
            int resultCode = GooglePlayServicesUtil.IsGooglePlayServicesAvailable(Android.App.Application.Context);
            // Only user-recoverable results get a click handler. Success and unrecoverable codes
            // leave the overlay without one.
            if (GooglePlayServicesUtil.IsUserRecoverableError(resultCode))
            {
                var overlay = view.FindViewById<BindableVisibilityLayout>(Resource.Id.map_overlay);
                overlay.Click += delegate
                    {
                        // Sends the Play services resolution intent for this result code, with
                        // request code 0.
                        GooglePlayServicesUtil.GetErrorPendingIntent(resultCode, Activity, 0).Send();
                    };
            }

            return view;
		}

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            MapScreenViewModel thisScreenViewModel = ViewModel as MapScreenViewModel;
            // No items are added unless the view model is a MapScreenViewModel and the base allows
            // menu options.
            if (thisScreenViewModel == null || !ShowMenuOptions)
            {
                return;
            }

            // Share appears only when there is a non-empty description, which is sent as plain
            // text.
            if (!string.IsNullOrEmpty(thisScreenViewModel.PlaceDescription))
            {
                var share_intent = new Intent(Intent.ActionSend);
                share_intent.PutExtra(Intent.ExtraText, thisScreenViewModel.PlaceDescription);
                share_intent.SetType("text/plain");
                menu.Add("Share Location").SetIcon(Resource.Drawable.icn_menu_send).SetIntent(share_intent).SetShowAsAction(ShowAsAction.IfRoom);
            }

            // Coordinates are written with a decimal point, whatever the current culture.
            var uriString = "http://maps.google.com/maps?f=d&hl=en&daddr=" + thisScreenViewModel.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + thisScreenViewModel.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The destination goes in daddr as "lat,lng"; for example, 52.5 and 13.4 give
            // daddr=52.5,13.4.
            var navigation_intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uriString));
            navigation_intent.SetClassName("com.google.android.apps.maps", "com.google.android.maps.MapsActivity"); // If Google Maps not on device, resolving destination fails.
            menu.Add("Navigate").SetIcon(Resource.Drawable.icn_menu_directions).SetIntent(navigation_intent).SetShowAsAction(ShowAsAction.IfRoom);
        }

        public override void OnPause()
        {
			_mapView.OnPause();
            base.OnPause();
        }

        public override void OnDestroy()
        {
			_mapView.OnDestroy();
            base.OnDestroy();
        }
        public override void OnSaveInstanceState(Bundle outState) 
        {
			_mapView.OnSaveInstanceState(outState);
            base.OnSaveInstanceState(outState);
        }

        public override void OnLowMemory()
        {
			_mapView.OnLowMemory();
            base.OnLowMemory();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            var viewModel = (ViewModel as MapScreenViewModel);

			// A null map flags the location as invalid and skips setting up the view.
			if (googleMap == null)
			{
				if (viewModel != null)
				{
					viewModel.LocationIsIsValid = false;
				}
				return;
			}

            // Radius is in meters; Label shows the place name.
            _mapView.Lat = viewModel.Latitude;
            _mapView.Lng = viewModel.Longitude;
            _mapView.Radius = viewModel.RadiusInMeters;
            _mapView.Label = viewModel.PlaceName;
        }
    }

}
