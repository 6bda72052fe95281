/*
 * Extends MvxListView so that Adapter still returns the MvvmCross adapter after ListView has
 * wrapped it in a HeaderViewListAdapter for header or footer views. Swapping adapters also carries
 * the items source and item template over to the new adapter.
 */
using System;
using Android.Content;
using Android.Util;
using MvvmCross.Binding.Droid.Views;

namespace MelnoVia.Droid.ViewsCustom
{
	/// <summary>
	/// Fixes MvvmCross list view header support.  There is a bug in the requested functionality. 
	/// </summary>
	public class MvxListWithHeaderFix : MvxListView
	{
		public MvxListWithHeaderFix (Android.Content.Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public MvxListWithHeaderFix (Android.Content.Context context, IAttributeSet attrs, IMvxAdapter adapter) : base (context, attrs, adapter)
		{
		}

		public MvxListWithHeaderFix (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public new IMvxAdapter Adapter {
			get {
				var header_adapter = base.Adapter as Android.Widget.HeaderViewListAdapter;
				if (header_adapter != null) {
					return header_adapter.WrappedAdapter as IMvxAdapter;
				}

				return base.Adapter;
			}
			set {
				// Reads through the unwrapping getter, so the comparison and the copy both use the
				// inner adapter.
				var oldAdapter = this.Adapter;
				if (value == oldAdapter)
					return;

				// Nothing is copied when the new value is null or when this is the first adapter
				// assigned.
				if (value != null && oldAdapter != null) {
					value.ItemsSource = oldAdapter.ItemsSource;
					value.ItemTemplateId = oldAdapter.ItemTemplateId;
				}
				base.Adapter = value;
			}
		}
	}
}
