// Stand-in for Java.Lang.Object: the base of the objects that live on the Java side of Android. There is no Java
// side here: the handle is always zero.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle { get { return IntPtr.Zero; } }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
