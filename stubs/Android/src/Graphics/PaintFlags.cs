// Stand-in for Android.Graphics.PaintFlags.
using System;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FakeBoldText = 32
    }
}
