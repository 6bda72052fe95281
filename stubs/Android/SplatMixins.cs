// Stand-in for Splat's Android part (Splat.BitmapMixins): turns a Splat bitmap into an Android drawable and back.
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Splat
{
	public static class BitmapMixins
	{
		public static Drawable ToNative(this IBitmap value) => new BitmapDrawable(BitmapFactory.DecodeByteArray(((EncodedBitmap)value).Data, 0, ((EncodedBitmap)value).Data.Length));
		public static IBitmap FromNative(this Bitmap value, bool copy = false) => new EncodedBitmap(value.EncodedData);
		public static IBitmap FromNative(this Drawable value) => ((BitmapDrawable)value).Bitmap.FromNative();
	}
}
