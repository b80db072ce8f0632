// Stand-in for Android.Runtime.RaiseThrowableEventArgs: an exception that reached the Java side unhandled.
using System;

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }
}
