// Stand-in for Android.Runtime.Extensions: JavaCast is a plain cast here, there is no Java side.
namespace Android.Runtime
{
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }
}
