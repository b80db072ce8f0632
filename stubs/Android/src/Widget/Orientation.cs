// Stand-in for Android.Widget.Orientation: the direction in which a LinearLayout stacks its children.
namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}
