// Stand-in for Google Play Services maps (Xamarin.GooglePlayServices.Maps: Android.Gms.Maps, Android.Gms.Maps.Model):
// a map view whose GoogleMap keeps its camera and markers; OnMapReady is called on the main thread.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Gms.Maps.Model
{
	public class LatLng : Java.Lang.Object
	{
		public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; }
		public double Longitude { get; }
		public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
	}

	public class CameraPosition : Java.Lang.Object { public CameraPosition(LatLng target, float zoom) { Target = target; Zoom = zoom; } public LatLng Target { get; } public float Zoom { get; } }

	public class MarkerOptions : Java.Lang.Object
	{
		public LatLng Position { get; private set; }
		public string Title { get; private set; }
		public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
		public MarkerOptions SetTitle(string title) { Title = title; return this; }
	}

	public class Marker : Java.Lang.Object
	{
		readonly GoogleMap _map;
		internal Marker(GoogleMap map, MarkerOptions options) { _map = map; Position = options.Position; Title = options.Title; }
		public LatLng Position { get; }
		public string Title { get; }
		public void Remove() => _map.Markers.Remove(this);
	}
}

namespace Android.Gms.Maps
{
	public class GoogleMapOptions : Java.Lang.Object { }

	public sealed class CameraUpdate : Java.Lang.Object { internal LatLng Target; internal float? Zoom; }

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate { Target = latLng };
		public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate { Zoom = zoom };
	}

	public sealed class GoogleMap : Java.Lang.Object
	{
		internal GoogleMap() { }
		public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);
		/// <summary>
		/// The library's GoogleMap exposes no such list; in this stub it lets callers read the
		/// markers added so far.
		/// </summary>
		public List<Marker> Markers { get; } = new List<Marker>();
		public void MoveCamera(CameraUpdate update) => CameraPosition = new CameraPosition(update.Target ?? CameraPosition.Target, update.Zoom ?? CameraPosition.Zoom);
		public Marker AddMarker(MarkerOptions options) { var m = new Marker(this, options); Markers.Add(m); return m; }
	}

	public interface IOnMapReadyCallback : IJavaObject { void OnMapReady(GoogleMap googleMap); }

	/// <summary>
	/// Always answers 0 (success) here, whereas the library can return an error code when Google
	/// Play services is missing or out of date.
	/// </summary>
	public static class MapsInitializer { public static int Initialize(Context context) => 0; }

	/// <summary>Keeps its lifecycle state; GetMapAsync answers on the main thread once the view is created.</summary>
	public class MapView : Android.Widget.FrameLayout
	{
		readonly List<IOnMapReadyCallback> _waiting = new List<IOnMapReadyCallback>();
		protected MapView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public MapView(Context context) : base(context) { }
		public MapView(Context context, GoogleMapOptions options) : base(context) { }
		public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public MapView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public GoogleMap Map { get; } = new GoogleMap();
		/// <summary>created, resumed, paused or destroyed.</summary>
		public string LifecycleState { get; private set; } = "new";
		public void OnCreate(Bundle savedInstanceState) { LifecycleState = "created"; Deliver(); }
		public void OnResume() => LifecycleState = "resumed";
		public void OnPause() => LifecycleState = "paused";
		public void OnDestroy() => LifecycleState = "destroyed";
		public void OnSaveInstanceState(Bundle outState) { }
		public void OnLowMemory() { }
		public void GetMapAsync(IOnMapReadyCallback callback) { _waiting.Add(callback); Deliver(); }
		void Deliver()
		{
			if (LifecycleState == "new") return;
			foreach (var c in _waiting) AndroidHost.Post(() => c.OnMapReady(Map));
			_waiting.Clear();
		}
	}
}
