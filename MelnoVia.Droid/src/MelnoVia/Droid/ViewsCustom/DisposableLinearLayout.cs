using Android.Content;
using Android.Util;
using Android.Widget;

namespace MelnoVia.Droid.ViewsCustom
{
  public class DisposableLinearLayout : LinearLayout
  {
    /// <summary>
    /// Xamarin.Android uses this to wrap an existing Java instance.
    /// </summary>
    protected DisposableLinearLayout(System.IntPtr javaReference,
        Android.Runtime.JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {

    }

    public DisposableLinearLayout(Context context)
      : base(context)
    {

    }

    public DisposableLinearLayout(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {

    }

    public DisposableLinearLayout(Context context, IAttributeSet attrs,
        int defStyle)
      : base(context, attrs, defStyle)
    {
    }

    protected override void Dispose(bool disposing)
    {
      // Runs before the base disposal, while the native peer is still there, and only on an
      // explicit dispose: the finalizer thread must not touch the views.
      if (disposing)
        Garbage.DisposeViewAndChildren(this);
      base.Dispose(disposing);
    }
  }
}
