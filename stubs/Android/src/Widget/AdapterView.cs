// Stand-in for Android.Widget.AdapterView: a view whose rows its adapter builds (GetView for each position, when the
// adapter is set and when its data changed). A row tapped raises ItemClick.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }

            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }

            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }
        }

        bool rowsStale;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        // Every row is built and shown; the list is not scrolled.
        public int FirstVisiblePosition { get { return 0; } }

        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal abstract IAdapter RawAdapter { get; }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null)
                return false;
            ItemLongClickEventArgs args = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick(this, args);
            return args.Handled;
        }

        // A new adapter, or its data changed: the rows are built again before they are next measured or used.
        internal void AdapterChanged(IAdapter old, IAdapter adapter)
        {
            BaseAdapter oldBase = old as BaseAdapter;
            if (oldBase != null)
                oldBase.DataSetChanged -= MarkStale;
            BaseAdapter newBase = adapter as BaseAdapter;
            if (newBase != null)
                newBase.DataSetChanged += MarkStale;
            MarkStale();
        }

        void MarkStale()
        {
            rowsStale = true;
        }

        // The rows that the adapter builds, one child a position.
        internal void EnsureRows()
        {
            if (!rowsStale)
                return;
            rowsStale = false;
            RemoveAllViews();
            IAdapter adapter = RawAdapter;
            for (int position = 0; adapter != null && position < adapter.Count; position++)
            {
                // convertView is always null here, so no row is reused, unlike Android's list
                // views, which pass back rows that scrolled away.
                View row = adapter.GetView(position, null, this);
                if (row == null)
                    throw new InvalidOperationException(adapter.GetType().Name + ".GetView returned null for position " + position);
                // Rows are kept as ordinary children through ViewGroup's AddView and
                // RemoveAllViews, unlike Android's AdapterView, where both throw.
                AddView(row);
            }
        }

        internal int RowCount
        {
            get
            {
                EnsureRows();
                return ChildCount;
            }
        }

        internal View RowAt(int position)
        {
            EnsureRows();
            if (position < 0 || position >= ChildCount)
                throw new ArgumentOutOfRangeException("position", "the list has " + ChildCount + " rows");
            return GetChildAt(position);
        }

        internal bool IsRowEnabled(int position)
        {
            IListAdapter adapter = RawAdapter as IListAdapter;
            return adapter == null || adapter.IsEnabled(position);
        }

        internal long RowId(int position)
        {
            return RawAdapter.GetItemId(position);
        }

        // The rows one below the other, each as tall as it wants.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            EnsureRows();
            int width = MeasureSpec.GetSize(widthMeasureSpec);
            int height = 0;
            for (int i = 0; i < ChildCount; i++)
            {
                View row = GetChildAt(i);
                if (row.Visibility == ViewStates.Gone)
                    continue;
                row.Measure(MeasureSpec.MakeMeasureSpec(Math.Max(0, width - PaddingLeft - PaddingRight), MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                height += row.MeasuredHeight;
            }
            SetMeasuredDimension(ResolveSize(width, widthMeasureSpec), ResolveSize(height + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int top = PaddingTop;
            for (int i = 0; i < ChildCount; i++)
            {
                View row = GetChildAt(i);
                if (row.Visibility == ViewStates.Gone)
                    continue;
                row.Layout(PaddingLeft, top, PaddingLeft + row.MeasuredWidth, top + row.MeasuredHeight);
                top += row.MeasuredHeight;
            }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : IAdapter
    {
        public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public abstract T Adapter { get; set; }

        internal override IAdapter RawAdapter { get { return Adapter; } }
    }
}
