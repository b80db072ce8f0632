// Stand-in for Android.Views.IMenu: the items of an options menu or a navigation menu.
using Android.Runtime;

namespace Android.Views
{
    public interface IMenu : IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }
}
