/*
 * Exposes a bool Visible property that shows or hides this layout, for code that sets visibility
 * as a true or false value.
 */
using Android.Content;
using Android.Util;
using Android.Views;

namespace MelnoVia.Droid.ViewsCustom
{
  public class BindableVisibilityLayout : DisposableRelativeLayout
  {
    protected BindableVisibilityLayout(System.IntPtr javaReference,
        Android.Runtime.JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {

    }

    public BindableVisibilityLayout(Context context)
      : base(context)
    {

    }

    public BindableVisibilityLayout(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {

    }

    public BindableVisibilityLayout(Context context, IAttributeSet attrs,
        int defStyle)
      : base(context, attrs, defStyle)
    {
    }

    /// <summary>
    /// Holds only the last value set through Visible, starting false; the getter returns it rather
    /// than reading Visibility back.
    /// </summary>
    private bool _visible;
    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        // False maps to Gone, not Invisible, so the hidden layout also gives up its space.
        Visibility = value ? ViewStates.Visible : ViewStates.Gone;
      }
    }
  }
}
