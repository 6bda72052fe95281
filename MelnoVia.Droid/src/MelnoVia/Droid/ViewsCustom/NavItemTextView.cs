/*
 * A TextView that applies one static colour, shared by every instance, each time its text is set.
 * A colour assigned at runtime therefore reaches each item on its next text change.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Java.Lang;

using MvvmCross.Plugins.Color.Droid;
using MvvmCross.Platform.UI;

using ICharSequence = Java.Lang.ICharSequence;

namespace MelnoVia.Droid.ViewsCustom
{
	public class NavItemTextView : TextView
	{
		public NavItemTextView (Context context) : base(context)
		{
		}

		public NavItemTextView (Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public NavItemTextView (Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public NavItemTextView (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected NavItemTextView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public static MvxColor SharedTextColor { get; set; }

		public override void SetText (ICharSequence text, BufferType type)
		{
			// A null SharedTextColor leaves the colour from the layout or style untouched. The
			// colour is applied before the base call sets the new text.
			if (SharedTextColor != null)
				SetTextColor (SharedTextColor.ToAndroidColor());
			base.SetText (text, type);
		}

	}
}
