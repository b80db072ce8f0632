// Stand-in for Android.Views.MeasureSpecMode: how a parent limits a child's size while measuring.
namespace Android.Views
{
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1 << 30,
        AtMost = 2 << 30
    }
}
