/*
 * Scales a bitmap to the given size with filtering, and returns the original when scaling gives
 * null or the same bitmap object.
 */
using Android.Graphics;

namespace SharedProject.Droid.Extensions
{
    public static class BitmapExtensions
    {
        public static Bitmap ResizeBitmap(this Bitmap value, int width, int height)
        {
            var resizedBitmap = Bitmap.CreateScaledBitmap(value, width, height, true);

            if (resizedBitmap == null || resizedBitmap.Equals(value))
            {
                return value;
            }

            return resizedBitmap;
        }//ResizeBitmap()
    }
}
