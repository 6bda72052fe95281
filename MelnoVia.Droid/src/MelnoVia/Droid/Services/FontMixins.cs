using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Splat;
using MelnoVia.Core.Services;

namespace MelnoVia.Droid.Services
{
	/// <summary>
	/// Holder whose FontSize and FontName surface through ZenritixDroidFont.
	/// </summary>
	public class TypeFont
	{
		public Typeface FontType { get; set; }

		public float FontSize { get; set; }

		public string FontName { get; set; }

		public bool IsAsset { get; set; }
	}


	/// <summary>
	/// Reads pass through to the wrapped TypeFont, so later changes to it show here.
	/// </summary>
	internal sealed class ZenritixDroidFont : IZenritixFont
	{
		internal TypeFont inner;

		public ZenritixDroidFont (TypeFont font)
		{
			this.inner = font;
		}

		public float PointSize {
			get { return inner.FontSize; }
		}

		public string FontName {
			get { return inner.FontName; }
		}
	}

	public static class FontMixins
	{
		/// <summary>
		/// The Android typeface and size behind a font handed out by DroidFontService.
		/// </summary>
		public static TypeFont ToNative (IZenritixFont font)
		{
			return ((ZenritixDroidFont)font).inner;
		}
	}
}
