// Stand-in for MvvmCross 4.x MvvmCross.Binding.Droid.Views (bindable list, grid and image views, the adapter that
// inflates an item template per row with the item as data context) and MvvmCross.Binding.ExtensionMethods.
// Written from the project's lists and adapters.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.DataSourceBindings;
using MvvmCross.Binding.ExtensionMethods;

namespace MvvmCross.Binding.Droid.Views
{
	public interface IMvxAdapter : IListAdapter
	{
		IEnumerable ItemsSource { get; set; }
		int ItemTemplateId { get; set; }
		object GetRawItem(int position);
	}

	/// <summary>One row per item of ItemsSource, each an MvxListItemView of the item template bound to the item;
	/// a source that raises CollectionChanged refreshes the list.</summary>
	public class MvxAdapter : BaseAdapter, IMvxAdapter
	{
		private readonly IMvxAndroidBindingContext _bindingContext;
		private IEnumerable _itemsSource;

		public MvxAdapter(Context context) : this(context, null) { }

		public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
		{
			Context = context;
			_bindingContext = bindingContext ?? new MvxAndroidBindingContext(new MvxSimpleLayoutInflaterHolder(LayoutInflater.From(context)));
		}

		protected MvxAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		protected Context Context { get; }

		public virtual IEnumerable ItemsSource
		{
			get => _itemsSource;
			set
			{
				if (_itemsSource is INotifyCollectionChanged oldCollection)
					oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
				_itemsSource = value;
				if (_itemsSource is INotifyCollectionChanged newCollection)
					newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
				NotifyDataSetChanged();
			}
		}

		private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (AndroidHost.IsMainThread)
				NotifyDataSetChanged();
			else
				AndroidHost.Post(NotifyDataSetChanged);
		}

		public virtual int ItemTemplateId { get; set; }

		public override int Count => _itemsSource.Count();

		public virtual object GetRawItem(int position) => _itemsSource.ElementAt(position);

		public override Java.Lang.Object GetItem(int position) => new MvxJavaContainer(GetRawItem(position));

		public override long GetItemId(int position) => position;

		public override View GetView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent, ItemTemplateId);

		/// <summary>Reuses convertView when it is a row of the same template, else inflates a new row.</summary>
		protected virtual View GetView(int position, View convertView, ViewGroup parent, int templateId)
		{
			var source = GetRawItem(position);
			if (convertView is MvxListItemView row && row.TemplateId == templateId)
			{
				row.DataContext = source;
				return row;
			}
			return new MvxListItemView(Context, _bindingContext.LayoutInflaterHolder, source, templateId);
		}
	}

	/// <summary>A row: the item template inflated into it and bound to DataContext.</summary>
	public class MvxListItemView : FrameLayout, IMvxBindingContextOwner
	{
		public MvxListItemView(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object dataContext, int templateId) : base(context)
		{
			TemplateId = templateId;
			BindingContext = new MvxAndroidBindingContext(layoutInflaterHolder, dataContext);
			this.BindingInflate(templateId, this);
		}

		public int TemplateId { get; }
		public IMvxBindingContext BindingContext { get; set; }
		public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }
	}

	public class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
	{
		public MvxSimpleLayoutInflaterHolder(LayoutInflater layoutInflater) { LayoutInflater = layoutInflater; }
		public LayoutInflater LayoutInflater { get; }
	}

	internal static class MvxListSupport
	{
		/// <summary>The layout's local:MvxItemTemplate="@layout/x".</summary>
		public static int ItemTemplateId(IAttributeSet attrs) => Android.Content.Res.ResourceTable.Ref((attrs as XmlAttributeSet)?.GetAppAttributeValue("MvxItemTemplate"));

		public static void Execute(ICommand command, IMvxAdapter adapter, int position)
		{
			var item = adapter?.GetRawItem(position);
			if (command != null && command.CanExecute(item))
				command.Execute(item);
		}
	}

	/// <summary>A list whose rows come from ItemsSource through its IMvxAdapter (template from local:MvxItemTemplate);
	/// ItemClick runs with the clicked item.</summary>
	public class MvxListView : ListView
	{
		public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context)) { }

		public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs)
		{
			if (adapter != null)
			{
				adapter.ItemTemplateId = MvxListSupport.ItemTemplateId(attrs);
				Adapter = adapter;
			}
			base.ItemClick += (sender, e) => MvxListSupport.Execute(ItemClick, Adapter, e.Position);
		}

		protected MvxListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>A new adapter takes over the items and item template of the one it replaces.</summary>
		public new IMvxAdapter Adapter
		{
			get => base.Adapter as IMvxAdapter;
			set
			{
				var existing = Adapter;
				if (existing == value) return;
				if (existing != null && value != null)
				{
					value.ItemsSource = existing.ItemsSource;
					value.ItemTemplateId = existing.ItemTemplateId;
				}
				base.Adapter = value;
			}
		}

		public IEnumerable ItemsSource { get => Adapter?.ItemsSource; set => Adapter.ItemsSource = value; }
		public new ICommand ItemClick { get; set; }
	}

	public class MvxGridView : GridView
	{
		public MvxGridView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Adapter = new MvxAdapter(context) { ItemTemplateId = MvxListSupport.ItemTemplateId(attrs) };
			base.ItemClick += (sender, e) => MvxListSupport.Execute(ItemClick, Adapter, e.Position);
		}

		public new IMvxAdapter Adapter { get => base.Adapter as IMvxAdapter; set => base.Adapter = value; }
		public IEnumerable ItemsSource { get => Adapter?.ItemsSource; set => Adapter.ItemsSource = value; }
		public new ICommand ItemClick { get; set; }
	}

	public class MvxImageView : ImageView
	{
		public MvxImageView(Context context) : base(context) { }
		public MvxImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected MvxImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
}

namespace MvvmCross.Binding.Droid.DataSourceBindings
{
	/// <summary>What MvxAdapter.GetItem hands to Java code: the raw item, wrapped.</summary>
	public class MvxJavaContainer : Java.Lang.Object
	{
		public MvxJavaContainer(object item) { Object = item; }
		public object Object { get; }
	}
}

namespace MvvmCross.Binding.ExtensionMethods
{
	public static class MvxEnumerableExtensions
	{
		/// <summary>0 for a null source.</summary>
		public static int Count(this IEnumerable source) => source == null ? 0 : source is ICollection collection ? collection.Count : source.Cast<object>().Count();

		public static object ElementAt(this IEnumerable source, int position) => source is IList list ? list[position] : source.Cast<object>().ElementAt(position);
	}
}
