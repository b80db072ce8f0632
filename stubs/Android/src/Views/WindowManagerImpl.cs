// Stand-in for the window service behind Context.WindowService: hands out the device's display.
namespace Android.Views
{
    internal class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; private set; }

        internal WindowManagerImpl(Display display)
        {
            DefaultDisplay = display;
        }
    }
}
