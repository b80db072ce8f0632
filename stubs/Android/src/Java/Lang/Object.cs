// Stand-in for Java.Lang.Object: the base of the objects that live on the Java side of Android.
namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
    }
}
