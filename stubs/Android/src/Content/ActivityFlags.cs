// Stand-in for Android.Content.ActivityFlags: the intent flags that the device's activity stack reads.
namespace Android.Content
{
    [System.Flags]
    public enum ActivityFlags
    {
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        PreviousIsTop = 16777216,
        ReorderToFront = 131072,
        NoAnimation = 65536,
        ClearTask = 32768
    }
}
