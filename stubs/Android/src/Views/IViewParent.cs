// Stand-in for Android.Views.IViewParent: what holds a view (a view group, or the device's screen for the root).
using Android.Runtime;

namespace Android.Views
{
    public interface IViewParent : IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}
