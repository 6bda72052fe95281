/*
 * Lays a flat item list out as a grid inside a list view, where each list row is a horizontal
 * LinearLayout holding NumColumns item views made by the subclass's GetItemView. When a Header is
 * set, a null placeholder goes in at index 0 of ItemsSource and position 0 returns the header
 * itself, so later rows map to item indexes shifted by ColumnOffset. Count turns items into rows,
 * and GetItemViewType gives the header, full rows and a short last row separate types. GetView
 * builds or refills rows, and clicks on ClickableIcon items are published as navigation requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.DataSourceBindings;
using MelnoVia.Core.Extensions;
using System.Linq;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using SharedProject.Droid.App;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Messages;
using MelnoVia.Droid.Views;

namespace SharedProject.Droid.Views
{
    /// <summary>
    /// Provides a common base, which can be inherited from, for Adapters which are intended 
    /// to display all the child *view data* in a Grid pattern
    /// To ensure that constructor parameters are correctly provided, make sure that you use 
    /// the Mvx.CallbackWhenRegistered pattern in Adapter implementations
    /// </summary>
    internal abstract class ListAsGridBaseAdapter : HeaderListAdapter
    {
        /// <summary>
        /// Only positive ids are applied to new rows, so the default -1 leaves rows without a
        /// background.
        /// </summary>
        private int _backgroundResource = -1;
        private int _numColumns;
        /// <summary>
        /// With a header, item indexes shift back by one row less the header placeholder, so row 1
        /// starts at the first item after the placeholder.
        /// </summary>
        private int ColumnOffset { get { return Header == null ? 0 : 1 - _numColumns; } }
        /// <summary>
        /// In single-column mode its length sets ViewTypeCount, so it must be set before the list
        /// reads that property.
        /// </summary>
        public int[] Templates { get; set; }
        /// <summary>
        ///  Somewhat hacky way to add different backgrounds to the child elements in a Grid
        /// </summary>
        public Color[] BackgroundColors { get; set; }
        /// <summary>
        /// Number of entries in ItemsSource, including the header placeholder; GetView and
        /// GetItemViewType compare item indexes against this value.
        /// </summary>
        public abstract int ItemCount { get; }
        protected Context _context;

        protected abstract View GetItemView(int position, View view, ViewGroup parent);

        /// <summary>
        /// If we're in Grid Mode; then the number of columns will always be greater than one
        /// </summary>
        private bool IsGridMode { get { return _numColumns != 1; } }

        public ListAsGridBaseAdapter(Context context, IMvxAndroidBindingContext bindingContext) : base(context, bindingContext)
        {
            _context = context;
            _numColumns = 1;
        }
        public int NumColumns
        {
            get { return _numColumns; }
            set
            {
                _numColumns = value;
                NotifyDataSetChanged();
            }
        }

        public void SetBackgroundResource(int drawableResId)
        {
            _backgroundResource = drawableResId;
        }

        public override View Header
        {
            get
            {
                return base.Header;
            }
            set
            {
                if (base.Header != null && base.Header.Equals(value))
                {
                    return;
                }

                base.Header = value;

                // Assigning ItemsSource to itself reruns its setter so the null header placeholder
                // gets inserted; lists that are empty or already start with null are skipped.
                if (Header != null && ItemsSource != null && ItemsSource.Cast<object>().FirstOrDefault() != null)
                {
                    ItemsSource = ItemsSource;
                }
            }
        }

        public override IEnumerable ItemsSource
        {
            get
            {
                return base.ItemsSource;
            }
            set
            {
                if (Header != null && value != null)
                {
                    List<object> items = value.Cast<object>().ToList();
          
                    if (items.FirstOrDefault() != null)
                    {
                        // The null entry fills the header row's item slot; an empty list or one
                        // already starting with null gets none, so the placeholder is not added
                        // twice.
                        items.Insert(0, null);
                    }

                    base.ItemsSource = items;
                }
                else
                {
                    base.ItemsSource = value;
                }

                this.NotifyDataSetChanged();
            }
        }

        public override int Count
        {
            get
            {
                int internalCount = base.Count;

                if (Header != null)
                {
                    internalCount--;
                }

         
                // Ceiling division of items by columns, then the header row is added back: base
                // count 8 with a header and 3 columns gives 7 items, (7 + 2) / 3 = 3 rows, plus 1
                // = 4.
                internalCount = (internalCount + (_numColumns - 1)) / _numColumns;

                if (Header != null)
                {
                    internalCount++;
                }

                return internalCount;
            }
        }

        public override View GetView(int position, View viewToReuse, ViewGroup viewGroup)
        {
            LinearLayout rowView;
            var columnWidth = 0;
            if (viewGroup != null)
            {
                // Each column gets an equal share of the parent width, or of the recycled row's
                // width when there is no parent; with neither, the width stays 0.
                columnWidth = viewGroup.Width / _numColumns;
            }
            else if (viewToReuse != null)
            {
                columnWidth = viewToReuse.Width / _numColumns;
            }

            if (position == 0 && Header != null)
            {
                return Header;
            }

            if (viewToReuse == null)
            {
                rowView = CreateItemRow(position, viewGroup, columnWidth);
            }
            else
            {
                // Recycled views for non-header positions are rows built by CreateItemRow, so the
                // cast holds and the row's children are refilled, not rebuilt.
                rowView = (LinearLayout)viewToReuse;
                UpdateItemRow(position, viewGroup, rowView, columnWidth);
            }

            return rowView;
        }

        public override int ViewTypeCount
        {
            get
            {
                // Grid mode needs two row types, full rows and a short last row; a header adds one
                // more.
                return (_numColumns == 1 ? Templates.Length : 2) + (Header == null ? 0 : 1);
            }
        }

        public override int GetItemViewType(int position)
        {
            // Without a header, type 0 is a full row and type 1 the short last row; with one, the
            // header is 0 and the row types shift up by one. With a header, 3 columns and
            // ItemCount 8, 7 items leave 1 over and lastLine is 7 / 3 = 2. Position 3 then gets
            // type 2, and positions 1 and 2 get type 1.
            var internalCount = ItemCount;
            var offset = 0;

            if (Header != null)
            {
                if (position == 0)
                {
                    return offset;
                }

                internalCount--;
                offset++;
            }

            // When the items fill every row exactly, all rows share one type, which is always so
            // with a single column.
            if (internalCount % _numColumns == 0)
            {
                return offset;
            }

            var lastLine = internalCount / _numColumns;

            if (position - offset != lastLine)
            {
                return offset;
            }

            return offset + 1;
        }

        private LinearLayout CreateItemRow(int position, ViewGroup viewGroup, int columnWidth)
        {
            LinearLayout rowView = new LinearLayout(_context);

            if (_backgroundResource > 0)
            {
                rowView.SetBackgroundResource(_backgroundResource);
            }

            // Each column gives up its share of the row padding: a 900 px parent with 3 columns
            // and 30 px padding on each side gives 300 - 60 / 3 = 280.
            var maxWidth = columnWidth - (rowView.PaddingLeft + rowView.PaddingRight) / _numColumns;

            rowView.Orientation = Orientation.Horizontal;
       
            for (var count = 0; count < _numColumns; count++)
            {
                // With a header and 3 columns, row 2, column 0 maps to 2 * 3 + 0 + (1 - 3) = 4.
                var itemIndex = position * _numColumns + (count + ColumnOffset);

                View child;
                if (itemIndex < ItemCount)
                {
                    child = GetItemView(itemIndex, null, viewGroup);
                    child.Visibility = ViewStates.Visible;                  
                    child.Click += RowClickRouter;
                }      
                else
                {
                    // Slots past the last item get an invisible empty view, which still takes its
                    // width, so a short last row lines up with full rows.
                    child = new View(_context);
                    child.Visibility = ViewStates.Invisible;
                }
                rowView.AddView(child);
                var param = child.LayoutParameters;

                param.Width = maxWidth;
                child.LayoutParameters = param;
            }

            return rowView;
        }

        private void RowClickRouter(object sender, EventArgs eventArgs)
        {
            // Only item views whose data context is a ClickableIcon lead anywhere; the request
            // carries this adapter and the icon's LinkedTo target.
            var view = sender as MvxListItemView;
            if (view != null)
            {
                var item = view.DataContext as ClickableIcon;
                if (item != null)
                {
                    Mvx.Resolve<IMvxMessenger>().Publish<NavigationRequest>(new NavigationRequest(this, item.LinkedTo));
                }
            }
        }//RowClickRouter()
        private void UpdateItemRow(int position, ViewGroup viewGroup, LinearLayout layout, int columnWidth)
        {
            // Widths are recomputed on each reuse because the parent width may differ from when
            // the row was built.
            var maxWidth = columnWidth - (layout.PaddingLeft + layout.PaddingRight) / _numColumns;

            for (var count = 0; count < _numColumns; count++)
            {
                var itemIndex = position * _numColumns + (count + ColumnOffset);

                var child = layout.GetChildAt(count);

                if (child == null)
                {
                    // A row with fewer children than columns gets an empty view in the missing
                    // slot, so every column index has a child to fill or hide.
                    child = new View(_context);
                    layout.AddView(child);
                }

                var param = child.LayoutParameters;
                param.Width = maxWidth;
                child.LayoutParameters = param;


                if (itemIndex < ItemCount)
                {
                    child.Visibility = ViewStates.Visible;

                    var item = GetItemView(itemIndex, child, viewGroup);

                    // When GetItemView returns a new view instead of reusing the old one, the new
                    // view replaces the old one at the old index, with its width and click handler.
                    if (!item.Equals(child))
                    {
                        layout.RemoveView(child);
                        item.Click += RowClickRouter;
                        layout.AddView(item, count, param);
                    }
                }
                else
                {
                    child.Visibility = ViewStates.Invisible;
                }
            }
        }//UpdateItemRow()
    }
}
