// Stand-in for Android.Views.SoftInput: how a window shows the soft keyboard.
using System;

namespace Android.Views
{
    [Flags]
    public enum SoftInput
    {
        StateAlwaysVisible = 5,
        AdjustResize = 16,
        AdjustPan = 32
    }
}
