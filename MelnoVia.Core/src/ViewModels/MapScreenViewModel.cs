/*
 * Holds the state that a map page displays. Init parses the page JSON, splits the map center text
 * into latitude and longitude, and sets the radius, pin title, description and layout mode. Every
 * property setter raises a change notification. Setting PlaceDescription also derives
 * UnformattedDescription by stripping the HTML. LocationIsIsValid tells the view whether the
 * parsed coordinates can be shown, and the constructor's defaults stay in place until Init runs.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MelnoVia.Core.Models;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using System.Drawing;
using MelnoVia.Core.JSONClasses;
using MvvmCross.Platform.Platform;
using System.Text.RegularExpressions;
using System.Globalization;

namespace MelnoVia.Core.ViewModels
{
	public class MapScreenViewModel : ZenritixViewModelBase
	{

		private PointF _latLong;


		private bool _locationIsValid;


		private float _lat;

		private float _lng;

		private string _placeName;

		private string _placeDescription;

		private string _unformattedDescription;

		private float _radius;




		public MapScreenViewModel ()
		{
			//default
			Latitude  =  0;
			Longitude =  0;
			// The PlaceDescription setter runs CleanHTML on this default, which has no p tags, so
			// UnformattedDescription starts as an empty string.
			PlaceDescription  = "Default Description";
			PlaceName = "Default Title";
			RadiusInMeters = 1000;

		}





		public override void Init(ZenritixPage mapPageConfig)
		{


			// DEBUG: Make sure we called our base class implementation.
			base.Init (mapPageConfig);

			var json = Mvx.Resolve<IMvxJsonConverter>();

			var mapTempl = json.DeserializeObject<MapPageTemplate> (mapPageConfig.PageData);

			HeaderConfig = json.DeserializeObject<PageHeader>(mapPageConfig.HeaderData);

			char[] delimiters = new []{',','\t'} ;

			// A value such as "52.5, 13.4" splits into "52.5" and " 13.4", and NumberStyles.Float
			// accepts the leading space. Tabs also separate, and any parts after the second are
			// ignored.
			var latlng =mapTempl.MapCenter.Split (delimiters);

			float test; 

			// TryParse leaves 0 in test on failure, so an unparsable latitude is stored as 0. The
			// setting always uses a dot for decimals, whatever the device's language.
			bool zeroIsFloat = float.TryParse(latlng[0], NumberStyles.Float, CultureInfo.InvariantCulture, out test);
		
				Latitude = test;
				// Longitude is parsed only when latitude parsed and a second part exists, so one
				// bad value marks the whole location invalid.
				bool oneIsFloat = zeroIsFloat && latlng.Length > 1 && float.TryParse(latlng[1], NumberStyles.Float, CultureInfo.InvariantCulture, out test);
				Longitude = oneIsFloat ? test : 0;

			if (oneIsFloat) {
				LatLong = new PointF (Latitude, Longitude);
			} else {
				LatLong = PointF.Empty;
			}

			// A center of exactly 0,0 equals PointF.Empty, so it is also treated as invalid even
			// though both numbers parsed.
			if (!oneIsFloat || LatLong == PointF.Empty) {
				LocationIsIsValid = false;
			} else {
				LocationIsIsValid = true;
			}

			RadiusInMeters = mapTempl.MapRadius;

			PlaceDescription = mapTempl.MapText;

			PlaceName = mapTempl.PinText;

			LayoutMode = mapTempl.LayoutMode;

		}

		public int LayoutMode {
			get;
			set;
		}



		public PointF LatLong {
			get {
				return _latLong;
			}
			set {
				_latLong = value;
				RaisePropertyChanged (() => LatLong);
			}
		}








		public bool LocationIsIsValid {
			get {
				return _locationIsValid;
			}
			set {
				_locationIsValid = value;
				RaisePropertyChanged (() => LocationIsIsValid);
			}
		}

		/// <summary>
		/// Fixed text for the view to show when LocationIsIsValid is false. The empty setter
		/// discards any value.
		/// </summary>
		public string LocationInvalidText {
			get {
				return "Address is invalid";
			}
			private set {
			}
		}



		//accessors to latlng
		public float Latitude {
			get {
				return _lat;
			}
			set {
				_lat = value;
				RaisePropertyChanged (() => Latitude);
			}
		}

		public float Longitude {
			get {
				return _lng;
			}
			set {
				_lng = value;
				RaisePropertyChanged (() => Longitude);
			}
		}



		public string PlaceName {
			get {
				return _placeName;
			}
			set {
				_placeName = value;
				RaisePropertyChanged (() => PlaceName);
			}
		}

		public string PlaceDescription {
			get {
				return _placeDescription;
			}
			set {
				_placeDescription = value;
				RaisePropertyChanged (() => PlaceDescription);

				UnformattedDescription = CleanHTML(value);
			}
		}

		public string UnformattedDescription {
			get {
				return _unformattedDescription;
			}
			set {
				_unformattedDescription = value;
				RaisePropertyChanged (() => UnformattedDescription);
			}
		}


		public float RadiusInMeters {
			get {
				return _radius;
			}
			set {
				_radius = value;
				RaisePropertyChanged (() => RadiusInMeters);
			}
		}

		/// <summary>
		/// Converts each br tag to a newline, then keeps only the text inside p pairs, adding a
		/// newline after each one. Text outside paragraphs is dropped and inner tags are kept. For
		/// example, "&lt;p&gt;Hi&lt;br&gt;there&lt;/p&gt;tail" gives "Hi\nthere\n".
		/// </summary>
		protected string CleanHTML(string inputHTML)
		{
			string retStr = "";

			//convert <br> to newline
			inputHTML = Regex.Replace (inputHTML, @"<br>", "\n", RegexOptions.Singleline | RegexOptions.IgnoreCase);

			//pull contenst of all paragraphs
			var matches = Regex.Matches (inputHTML, @"<p>(.*?)(</p>)", RegexOptions.Singleline | RegexOptions.IgnoreCase);

			foreach (Match match in matches)
				retStr = retStr + match.Groups [1].Value + "\n";


			return retStr;
		}








	}
}
