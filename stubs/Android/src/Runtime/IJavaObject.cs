// Stand-in for Android.Runtime.IJavaObject: an object that JavaCast can take.
namespace Android.Runtime
{
    public interface IJavaObject
    {
    }
}
