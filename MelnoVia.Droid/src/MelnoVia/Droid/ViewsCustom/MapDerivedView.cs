/*
 * A Google MapView whose camera is driven through plain properties. Lat and Lng move the camera
 * centre, Radius turns a distance into a zoom level, and Label places one titled marker at the
 * centre. Every property goes through Map, and Radius also needs WindowManager to be set first.
 */
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Util;
using Android.Views;
using Android.Graphics;

namespace MelnoVia.Droid.ViewsCustom
{
	public class MapDerivedView : MapView
	{
		private const double EquatorInMeters = 6378140.0;

		public IWindowManager WindowManager { get; set; }

		private Marker _marker;

		private string _label;

		/// <summary>
		/// Stays -1 until Radius is set for the first time.
		/// </summary>
		private float _radius = -1;

		protected MapDerivedView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public MapDerivedView (Context context, GoogleMapOptions options) : base (context, options)
		{

		}

		public MapDerivedView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{

		}

		public MapDerivedView (Context context, IAttributeSet attrs) : base (context, attrs)
		{

		}

		public MapDerivedView (Context context) : base (context)
		{

		}

		public float Lat {
			get {
				return (float)Map.CameraPosition.Target.Latitude;
			}
			set {
				// Each coordinate setter reads the other coordinate back from the camera, so
				// setting Lat keeps the current longitude.
				Map.MoveCamera (CameraUpdateFactory.NewLatLng (new LatLng (value, Lng)));
			}
		}

		public float Lng {
			get {
				return (float)Map.CameraPosition.Target.Longitude;
			}
			set {
				Map.MoveCamera (CameraUpdateFactory.NewLatLng (new LatLng (Lat, value)));
			}
		}

		public float Radius {
			get {
				return _radius;
			}
			set {
				_radius = value;
				var metrics = new Rect ();
				WindowManager.DefaultDisplay.GetRectSize(metrics);
				var latitudeCosine = Math.Cos (Math.PI * Lat / 180);
				// The formula is zoom = log2(equator × screen width in scaled dp × cos(lat) /
				// (radius × 256)). Example: at the equator, a 1080 px width at scaled density 3
				// gives 360, and a radius of 1000 gives log2(6378140·360/256000), about 13.13.
				var zoomLevel = (float) (Math.Log (EquatorInMeters * (metrics.Width () / Resources.DisplayMetrics.ScaledDensity) * latitudeCosine / (value*256)) / Math.Log (2));

				Map.MoveCamera (CameraUpdateFactory.ZoomTo (zoomLevel));
			}
		}

		public string Label {
			get {
				return _label;
			}
			set {
				// Only one marker exists at a time. It is placed at the centre as it stands when
				// Label is set, and it does not follow later camera moves.
				if (_marker != null) {
					_marker.Remove ();
				}
				_label = value;
				_marker = Map.AddMarker (new MarkerOptions ().SetPosition (new LatLng (Lat, Lng)).SetTitle (value));
			}
		}
	}
}
