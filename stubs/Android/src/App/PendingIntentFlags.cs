// Stand-in for Android.App.PendingIntentFlags.
namespace Android.App
{
    [System.Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
        Immutable = 67108864
    }
}
