using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using MvvmCross.Binding.Droid.Views;

namespace MelnoVia.Droid.ViewsCustom
{
	/// <summary>
	/// A pager with one page per item of the bound ItemsSource: the local:MvxItemTemplate layout
	/// bound to that item.
	/// </summary>
	public class BindableViewPager : ViewPager
	{
		private readonly int _itemTemplateId;
		private IEnumerable _itemsSource;

		public BindableViewPager (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			_itemTemplateId = attrs.GetAttributeResourceValue ("http://schemas.android.com/apk/res-auto", "MvxItemTemplate", 0);
		}

		public IEnumerable ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				_itemsSource = value;
				Adapter = new ItemPagerAdapter (this, value == null ? new List<object> () : value.Cast<object> ().ToList ());
			}
		}

		private class ItemPagerAdapter : PagerAdapter
		{
			private readonly BindableViewPager _pager;
			private readonly List<object> _items;

			public ItemPagerAdapter (BindableViewPager pager, List<object> items)
			{
				_pager = pager;
				_items = items;
			}

			public override int Count
			{
				get { return _items.Count; }
			}

			public override bool IsViewFromObject (View view, Java.Lang.Object @object)
			{
				return view == @object;
			}

			public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
			{
				var page = new MvxListItemView (container.Context, new MvxSimpleLayoutInflaterHolder (LayoutInflater.From (container.Context)), _items [position], _pager._itemTemplateId);
				container.AddView (page);
				return page;
			}

			public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object)
			{
				container.RemoveView ((View)@object);
			}
		}
	}
}
