// Stand-in for Android.Util.Log: writes to the device's log (standard error).
using System;

namespace Android.Util
{
    public static class Log
    {
        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }
        public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
        public static int Error(string tag, string msg) { return Write("E", tag, msg); }

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            // Always 0; Android returns the number of bytes written.
            return 0;
        }
    }
}
