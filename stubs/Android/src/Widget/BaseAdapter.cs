// Stand-in for Android.Widget.BaseAdapter: the base of the app's adapters; NotifyDataSetChanged makes the adapter
// views that show it build their rows again.
using System;
using Android.Views;

namespace Android.Widget
{
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        // The adapter views that show this adapter.
        internal event Action DataSetChanged;

        public abstract int Count { get; }
        public virtual bool HasStableIds { get { return false; } }

        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool IsEnabled(int position)
        {
            return true;
        }

        public virtual void NotifyDataSetChanged()
        {
            if (DataSetChanged != null)
                DataSetChanged();
        }
    }
}
