/*
 * Places the view model's clickable icons on a circle around a central bound view. Layout needs
 * the content window's size. It runs in OnCreate if that size is known, otherwise once on the
 * first pre-draw. OnCreateView only returns the finished layout. Icon caches the cosine and sine
 * of an icon's angle, and positions the widget so that its image is centered on the circle. Each
 * icon view's Id is its index in AllIcons, which OnClick uses to run NavCommand.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.Views;

using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.ExtensionMethods;
using MvvmCross.Droid.FullFragging.Fragments;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.ViewModels;
using MelnoVia.Core.Visitor;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MelnoVia.Core.Services;
using MvvmCross.Platform;
using Android.Runtime;
using Android.Views;
using Android.App;
using Android.Content;

namespace MelnoVia.Droid.Views
{
	class Icon
	{
		private Android.Views.View _widget;

		/// <summary>
		/// Cosine and sine of the icon's angle, set by SetCoef.
		/// </summary>
		private double _coefX;
		private double _coefY;

		public Android.Views.View Widget
		{
			get { return _widget; }
			set
			{
				_widget = value;
				// Image is looked up on each assignment and must exist before SetX, SetY or
				// SetIconDimens are used.
				Image = _widget.FindViewById(Resource.Id.ClickableImage);
			}
		}

		public Android.Views.View Image { get; private set; }

		public void SetCoef(double value)
		{
			_coefX = Math.Cos(value);
			_coefY = Math.Sin(value);
		}

		public void SetX(int radius, int X)
		{
			// Subtracts half the image width so the image center lies on the circle. For radius
			// 432, coefficient 0 and X 540 with width 240, this gives 0 + 540 - 120 = 420.
			Widget.SetX((float)(radius * _coefX) + X - Image.LayoutParameters.Width / 2);

		}

		public void SetY(int radius, int Y)
		{
			// Android's Y axis points down, so a sine of -1 puts the icon above the center.
			Widget.SetY((float)(radius * _coefY) + Y - Image.LayoutParameters.Height / 2);

		}
	}

	public class RadialPageFragment : BaseFragment, View.IOnClickListener, ViewTreeObserver.IOnPreDrawListener
	{

		private Context _context;
		private IMvxLayoutInflaterHolder _inflater;
		/// <summary>
		/// Pi divided by 180.
		/// </summary>
		private const double DegreesToRadians = 0.0174532925;

		private RadialPageViewModel _model;

		public const string WindowWidth = "window_width";
		public const string WindowHeight = "window_height";

		private int _width;
		private int _height;
		private RelativeLayout _layout;
		private View _contentWindow;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			_contentWindow = Activity.Window.DecorView.FindViewById(Android.Resource.Id.Content);
			_width = _contentWindow.Width;
			_height = _contentWindow.Height;
				
			_context = Activity;

			_layout = new RelativeLayout(_context);

			_model = ViewModel as RadialPageViewModel;

			// Width and height are 0 before the first layout pass, so layout waits for OnPreDraw.
			if (_height <= 0 || _width <= 0)
			{
				_contentWindow.ViewTreeObserver.AddOnPreDrawListener(this);
			}
			else
			{
				DoLayout ();
			}
		}

		private void DoLayout()
		{
			IMvxBindingContextOwner owner = (IMvxBindingContextOwner)Activity;
			// The inflater holder must be set before MakeIcons, because GetBoundView uses it.
			_inflater = ((IMvxAndroidBindingContext)owner.BindingContext).LayoutInflaterHolder;

			View centralView = owner.BindingInflate(Resource.Layout.design_centeredview, null);
			_layout.AddView(centralView);

			float layoutOffset = 0;
			// Mode 2 shifts the central view right by a quarter of the width and mode 3 shifts it
			// left; other modes leave it in place.
			switch (_model.LayoutMode)
			{
				case 2:
					layoutOffset = 0.25f; 
					break;
                case 3:
                    layoutOffset = -0.25f;
					break;
			}


			List<Icon> icons = MakeIcons(_model.AllIcons, _layout, _model.LayoutMode);

			// For a width of 1080, mode 1 gives 864 and the layout keeps its width. Any other mode
			// gives 1134, so the layout widens to 1134 and moves left by 27.
			float zoomMultiplier = (_model.LayoutMode == 1) ? 0.8f : 1.05f;
			LayoutRules alignMode = (_model.LayoutMode == 1) ? LayoutRules.CenterInParent : LayoutRules.CenterVertical;

			var dimens = _width;
			var zoomedDimens = (int) Math.Round(dimens*zoomMultiplier);

            int moreWidth = 0;
            if (zoomedDimens > dimens)
            {
                moreWidth = (zoomedDimens - dimens) / 2;
                if (_layout.LayoutParameters == null)
                {
                    _layout.LayoutParameters = new ViewGroup.LayoutParams(_width, _height);
                }
                _layout.LayoutParameters.Width = zoomedDimens;
                _layout.SetX(_layout.GetX() - moreWidth);
            }

            RelativeLayout.LayoutParams lpCenteredView = new RelativeLayout.LayoutParams(zoomedDimens, zoomedDimens);
			lpCenteredView.AddRule(alignMode);

            // For a width of 1080, this is 270 in mode 2, -270 in mode 3, and 0 otherwise.
            int moreOffset = (int)Math.Round(dimens * layoutOffset);
            centralView.SetX(centralView.GetX() + moreOffset);
			centralView.LayoutParameters = lpCenteredView;

			int radius = zoomedDimens / 2;

            // Icons are a quarter-and-a-bit of the width; 1080 / 4.5 gives 240.
            int iconDimens = (int)Math.Round(dimens/4.5);
			SetIconDimens(iconDimens, icons);

            // In mode 2 with a width of 1080, the center x is 540 + 270 + 27 = 837. The center y
            // is always half the height. The radius is half the zoomed size, for example 567.
            int[] center = { dimens/2 + moreOffset +moreWidth, _height/2 };
			PositionIcons(radius, center, icons); 
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			return _layout;
		}




		private List<Icon> MakeIcons(List<ClickableIcon> icons, ViewGroup layout, int layoutMode)
		{
			int count = icons.Count;
			if (layoutMode == 2 || layoutMode == 3)
			{
				// In modes 2 and 3 with more than two icons, the count becomes (n - 1) * 2, so the
				// icons span only half a circle. For example, 4 icons give 6 and a separation of
				// 60 degrees.
				if (count > 2) { count = (count - 1) * 2; }
			}
			// A negative count reverses the direction. In mode 2, 4 icons fall at -90, -150, -210
			// and -270 degrees, which is the left half. Mode 3 places them at -90, -30, 30 and 90
			// degrees, which is the right half.
			if (layoutMode == 2) { count = -count; }

			// Integer division; zero icons have no separation.
			var angularSep = count == 0 ? 0 : 360 / count;

			List<Icon> list = new List<Icon>();
			for (var i = 0; i < icons.Count; i++)
			{
				Icon icon = new Icon { Widget = GetBoundView(icons[i], i, Resource.Layout.item_clickableicon) };
				// Subtracting 90 puts icon 0 at the top. In mode 1 with 4 icons, the separation is
				// 90, giving top, right, bottom and left.
				icon.SetCoef((i * angularSep - 90)* DegreesToRadians);
				list.Add(icon);
				layout.AddView(icon.Widget);
			}

			return list;
		}

		private void SetIconDimens(int dimen, List<Icon> icons)
		{
			foreach (Icon icon in icons)
			{
				// Positioning reads these width and height values, so sizes must be set before
				// PositionIcons.
				icon.Image.LayoutParameters = new RelativeLayout.LayoutParams(dimen, dimen);
			}
		}

		private void PositionIcons(int radius, int[] center, List<Icon> icons)
		{
			foreach (Icon icon in icons)
			{
				icon.SetX(radius, center[0]);
				icon.SetY(radius, center[1]);
			}
		}


		private View GetBoundView(object data, int position, int layout)
		{
			View newView = new MvxListItemView(_context, _inflater, data, layout);
			// The view Id holds the icon's index in AllIcons for OnClick.
			newView.Id = position;
			newView.SetOnClickListener(this);

			return newView;
		}

		public void OnClick(View v)
		{
			_model.NavCommand.Execute (_model.AllIcons [v.Id]);
		}

		public bool OnPreDraw()
		{
			// Removing the listener makes the layout run only once.
			_contentWindow.ViewTreeObserver.RemoveOnPreDrawListener(this);
			_width = _contentWindow.Width;
			_height = _contentWindow.Height;
			DoLayout ();

			// Returning true lets the current draw continue.
			return true;
		}
	}
}
