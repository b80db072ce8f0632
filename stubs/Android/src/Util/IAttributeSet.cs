// Stand-in for Android.Util.IAttributeSet: the attributes of a view's element in a layout file.
namespace Android.Util
{
    public interface IAttributeSet
    {
    }
}
