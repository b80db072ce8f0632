// Stand-in for Android.Content.PM.PackageInfoFlags.
namespace Android.Content.PM
{
    [System.Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
        Receivers = 2,
        Services = 4,
        MetaData = 128
    }
}
