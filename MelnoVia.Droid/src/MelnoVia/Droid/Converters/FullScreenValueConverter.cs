using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Platform.Converters;

namespace MelnoVia.Droid.Converters
{
	/// <summary>
	/// Gives the height in pixels of the screen's content view, set by the running activity, so a
	/// view bound through it fills the screen; 0 before any activity has set it.
	/// </summary>
	public class FullScreenValueConverter : MvxValueConverter
	{
		public static View ContentView { get; set; }

		public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ContentView == null ? 0 : ContentView.Height;
		}
	}
}
