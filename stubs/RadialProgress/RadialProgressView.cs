// Stand-in for the RadialProgress component (RadialProgress.RadialProgressView): a view with a value kept between
// MinValue and MaxValue.
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace RadialProgress
{
	/// <summary>
	/// This stub overrides no drawing, so it shows nothing, unlike the component's progress ring.
	/// </summary>
	public class RadialProgressView : View
	{
		float _value;
		public RadialProgressView(Context context) : base(context) { }
		public RadialProgressView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RadialProgressView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		public float MinValue { get; set; } = 0;
		public float MaxValue { get; set; } = 100;
		public float Value { get => _value; set => _value = Math.Clamp(value, MinValue, MaxValue); }
		public bool IsDone => _value >= MaxValue;
		public Color ProgressColor { get; set; } = Color.White;
		public void Reset() => _value = MinValue;
	}
}
