/*
 * An image view kept square by measuring with the width spec for both dimensions, so its height
 * always follows its width.
 */
using System;
using Android.Content;
using Android.Util;

namespace MelnoVia.Droid.ViewsCustom
{
	class SquareImageView : CollapsingImageView
	{
		public SquareImageView (Context context, IAttributeSet attrs) : base (context, attrs, false)
		{
		}

		public SquareImageView (Context context) : base (context)
		{
		}

		protected SquareImageView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		protected override void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure (widthMeasureSpec, widthMeasureSpec);
		}
	}
}
