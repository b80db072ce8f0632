// Stand-in for Android.Widget.IAdapter: what an adapter view asks of its adapter to build its rows.
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
}
