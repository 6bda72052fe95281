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
      base.Dispose(disposing);
      // Runs after the base disposal and for either disposing value, so the finalizer path reaches
      // it too.
      Garbage.DisposeViewAndChildren(this);
    }
  }
}
