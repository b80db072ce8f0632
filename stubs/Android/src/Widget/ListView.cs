// Stand-in for Android.Widget.ListView: a column of rows that its adapter builds.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Widget
{
    /// <summary>
    /// Setting Divider leaves DividerHeight unchanged here, while Android's ListView takes the
    /// drawable's intrinsic height.
    /// </summary>
    public class ListView : AbsListView
    {
        IListAdapter adapter;

        public Drawable Divider { get; set; }
        public int DividerHeight { get; set; }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                IListAdapter old = adapter;
                adapter = value;
                AdapterChanged(old, value);
            }
        }
    }
}
