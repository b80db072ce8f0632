// Stand-in for Android.OS.IParcelable: an object that can travel in an intent.
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }
}
