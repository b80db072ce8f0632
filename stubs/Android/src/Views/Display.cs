// Stand-in for Android.Views.Display: the device's screen size.
namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
        public int Height { get; private set; }

        internal Display(int height)
        {
            Height = height;
        }
    }
}
