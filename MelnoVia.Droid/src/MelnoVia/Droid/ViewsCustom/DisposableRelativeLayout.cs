using Android.Content;
using Android.Util;
using Android.Widget;

namespace MelnoVia.Droid.ViewsCustom
{
  public class DisposableRelativeLayout : RelativeLayout
  {
    /// <summary>
    /// Xamarin.Android uses this to wrap an existing Java instance.
    /// </summary>
    protected DisposableRelativeLayout(System.IntPtr javaReference,
        Android.Runtime.JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {

    }

    public DisposableRelativeLayout(Context context)
      : base(context)
    {

    }

    public DisposableRelativeLayout(Context context, IAttributeSet attrs)
      : base(context, attrs)
    {

    }

    public DisposableRelativeLayout(Context context, IAttributeSet attrs,
        int defStyle)
      : base(context, attrs, defStyle)
    {
    }

    protected override void Dispose(bool disposing)
    {
      // As in DisposableLinearLayout: the children go with the layout.
      if (disposing)
        Garbage.DisposeViewAndChildren(this);
      base.Dispose(disposing);
    }
  }
}
