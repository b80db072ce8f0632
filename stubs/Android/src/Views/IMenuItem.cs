// Stand-in for Android.Views.IMenuItem: one entry of a menu.
using Android.Runtime;

namespace Android.Views
{
    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
    }
}
