// Stand-in for Android.Widget.IListAdapter: an adapter whose rows can be disabled.
namespace Android.Widget
{
    public interface IListAdapter : IAdapter
    {
        bool IsEnabled(int position);
    }
}
