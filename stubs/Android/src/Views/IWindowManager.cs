// Stand-in for Android.Views.IWindowManager: the window service that knows the display.
using Android.Runtime;

namespace Android.Views
{
    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }
}
