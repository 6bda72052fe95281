/*
 * A TextView that takes its typeface and text size from the theme's font service. The XML viewType
 * attribute selects the header, body or custom-page font. The attribute constructors read that
 * attribute before calling Init, so Init looks up the right font. The code-only constructors leave
 * Type at the enum's default. Init swaps the typeface but keeps the view's current style, such as
 * bold.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platform;
using CalriRa.Droid;
using MelnoVia.Core.Services;
using FontTypes = MelnoVia.Core.Services.FontTypes;
using FontMixins = MelnoVia.Droid.Services.FontMixins;

namespace MelnoVia.Droid.ViewsCustom
{
	public class FontTypeTextView : TextView
	{
		private const float DefaultTextSize = 14;

		private FontTypes Type { get; set; }

		/// <summary>
		/// Resolved once through MvvmCross and then shared by every instance.
		/// </summary>
		static IZenritixThemeService _themeSvc;

		protected FontTypeTextView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
			Init ();
		}

		public FontTypeTextView (Context context) : base (context)
		{
			Init ();
		}

		public FontTypeTextView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			GetAttrs (context, attrs);
			Init ();
		}

		public FontTypeTextView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			GetAttrs (context, attrs);
			Init ();
		}

		private void Init ()
		{
			if (_themeSvc == null)
				_themeSvc = Mvx.Resolve<IZenritixThemeService> ();
			var properties = FontMixins.ToNative (_themeSvc.GetFontService ().GetFont (Type));

			var style = TypefaceStyle.Normal;
			// Typeface can be null before one is assigned; in that case Normal is used.
			if (Typeface != null)
				style = Typeface.Style;

			SetTypeface (properties.FontType, style);
			// TextSize treats the value as scaled pixels (sp).
			TextSize = properties.FontSize;
		}

		private void GetAttrs (Context context, IAttributeSet attrs)
		{
			// When the XML omits an attribute, its value comes from the Zenritix base theme style.
			var styledAttributes = context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.FontTypeTextView, 0, Resource.Style.Zenritix__Theme_01_Base);

			try {
				// A missing viewType reads as 0, which selects the header font. Values outside 0
				// to 2 leave Type unchanged.
				var viewType = styledAttributes.GetInt (Resource.Styleable.FontTypeTextView_viewType, 0);
				switch (viewType) {
				case 0:
					Type = FontTypes.HeaderFont;
					break;
				case 1:
					Type = FontTypes.BodyFont;
					break;
				case 2:
					Type = FontTypes.CustomPageFont;
					break;
				}
			} catch (Exception) {
				Type = FontTypes.BodyFont;
			} finally {
				// Recycle runs in every case, including after an exception.
				styledAttributes.Recycle ();
			}
		}
	}
}
