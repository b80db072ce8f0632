// Not an Android type: the device's screen, which holds the root view, lays it out at its size, and stands above it
// as its parent.
using Android.Views;

namespace Android
{
    internal class Screen : Java.Lang.Object, IViewParent
    {
        readonly int width;
        readonly int height;

        internal View Root { get; private set; }

        internal Screen(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal void Show(View root)
        {
            Root = root;
            root.Parent = this;
        }

        // One frame: the views are measured and laid out to fill the screen.
        internal void Layout()
        {
            if (Root == null)
                return;
            Root.Measure(View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            Root.Layout(0, 0, width, height);
        }

        // Nothing above the root takes touches away from it.
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }
    }
}
