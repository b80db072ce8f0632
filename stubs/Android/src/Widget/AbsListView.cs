// Stand-in for Android.Widget.AbsListView: the base of the list views.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        public class ScrollEventArgs : EventArgs
        {
            public AbsListView View { get; private set; }
            public int FirstVisibleItem { get; private set; }
            public int VisibleItemCount { get; private set; }
            public int TotalItemCount { get; private set; }

            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }
        }

        public AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
