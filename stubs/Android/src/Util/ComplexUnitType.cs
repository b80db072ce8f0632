// Stand-in for Android.Util.ComplexUnitType: the unit of a size passed to a view.
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1
    }
}
