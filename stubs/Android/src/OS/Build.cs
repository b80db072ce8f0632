// Stand-in for Android.OS.Build: the device's make and system version.
namespace Android.OS
{
    /// <summary>
    /// Fixed values; Android's come from the device.
    /// </summary>
    public static class Build
    {
        public static readonly string Manufacturer = "Stand-in";
        public static readonly string Model = "Device";
        public static readonly string Device = "device";
        public static readonly string Product = "device_8.1";
        public static readonly string Id = "OPM1.171019";
        public static readonly string Serial = "0123456789";

        public static class VERSION
        {
            public static readonly string Release = "8.1.0";
        }
    }
}
