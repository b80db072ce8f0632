// Stand-in for BetterPickers' Resource class: the ids of the picker's views, which the device names them by (as
// Android merges a library's ids into the app's).
namespace BetterPickers
{
    public partial class Resource
    {
        public partial class Id
        {
            public static int betterpickers_time = 0x7e020001;
            public static int betterpickers_done = 0x7e020002;
        }
    }
}
