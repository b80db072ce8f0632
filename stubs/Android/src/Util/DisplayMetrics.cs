// Stand-in for Android.Util.DisplayMetrics: the device's screen has a density of 1 (a dip is a pixel).
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public DisplayMetrics()
        {
            Density = 1;
        }
    }
}
