using Android.Graphics.Drawables;
using Splat;

namespace MelnoVia.Droid.Views
{
	public static class BitmapDrawableExtensions
	{
		/// <summary>
		/// The Android drawable of a Splat bitmap, a BitmapDrawable for a decoded image.
		/// </summary>
		public static Drawable ToBitmapDrawable (this IBitmap value)
		{
			return value.ToNative ();
		}
	}
}
