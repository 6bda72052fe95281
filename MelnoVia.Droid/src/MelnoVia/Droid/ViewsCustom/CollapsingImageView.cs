using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MelnoVia.Droid.ViewsCustom
{
	/// <summary>
	/// An image view that is Gone while it has no image, when collapseIfEmpty is set (in the
	/// layout, or by the subclass's default when the layout does not say).
	/// </summary>
	public class CollapsingImageView : ImageView
	{
		private bool _collapseIfEmpty;

		protected CollapsingImageView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public CollapsingImageView (Context context) : base (context)
		{
		}

		public CollapsingImageView (Context context, IAttributeSet attrs) : this (context, attrs, true)
		{
		}

		public CollapsingImageView (Context context, IAttributeSet attrs, bool collapseIfEmpty) : base (context, attrs)
		{
			_collapseIfEmpty = collapseIfEmpty;
			if (attrs != null) {
				var styledAttributes = context.ObtainStyledAttributes (attrs, Resource.Styleable.CollapsingImageView);
				_collapseIfEmpty = styledAttributes.GetBoolean (Resource.Styleable.CollapsingImageView_collapseIfEmpty, collapseIfEmpty);
				styledAttributes.Recycle ();
			}
			if (_collapseIfEmpty && Drawable == null)
				Visibility = ViewStates.Gone;
		}

		public override void SetImageDrawable (Drawable drawable)
		{
			base.SetImageDrawable (drawable);
			if (_collapseIfEmpty)
				Visibility = drawable == null ? ViewStates.Gone : ViewStates.Visible;
		}
	}
}
