// Stand-in for Android.Content.ContextWrapper: the base of Application, Activity and Service.
namespace Android.Content
{
    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
        }
    }
}
