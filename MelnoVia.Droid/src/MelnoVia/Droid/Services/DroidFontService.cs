using Android.App;
using Android.Graphics;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Services;

namespace MelnoVia.Droid.Services
{
	/// <summary>
	/// One TypeFont per font type. Each starts as the default typeface at 14, so views inflated
	/// before the style data arrives still get a font; SetFont changes it in place, and the
	/// IZenritixFont handed out by GetFont reads the change.
	/// </summary>
	public class DroidFontService : IFontService
	{
		readonly TypeFont[] _fonts = new TypeFont[(int)FontTypes.MAXCOUNT];

		public DroidFontService ()
		{
			for (int i = 0; i < _fonts.Length; i++) {
				_fonts [i] = new TypeFont { FontType = Typeface.Default, FontSize = 14, FontName = Typeface.Default.Family };
			}
		}

		/// <summary>
		/// The font file in the assets wins over the family name; false when there is no font data
		/// or its file cannot be read, in which case the family name is used.
		/// </summary>
		public bool SetFont (FontTypes forType, ZenritixFontData fontData, float defaultSize = 14)
		{
			var font = _fonts [(int)forType];
			font.FontSize = defaultSize;
			if (fontData == null)
				return false;

			font.FontName = fontData.FontName;
			font.FontType = Typeface.Create (fontData.FontName, TypefaceStyle.Normal);
			font.IsAsset = false;
			if (string.IsNullOrEmpty (fontData.FontAsset))
				return true;

			try {
				font.FontType = Typeface.CreateFromAsset (Application.Context.Assets, fontData.FontAsset);
				font.IsAsset = true;
				return true;
			} catch (Java.Lang.Exception) {
				return false;
			}
		}

		public IZenritixFont GetFont (FontTypes forType)
		{
			return new ZenritixDroidFont (_fonts [(int)forType]);
		}
	}
}
