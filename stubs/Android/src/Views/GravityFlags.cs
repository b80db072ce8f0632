// Stand-in for Android.Views.GravityFlags: where a view or its text sits in its space.
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Right = 5,
        Start = 8388611,
        End = 8388613
    }
}
