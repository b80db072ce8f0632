// Stand-in for SharpShowcaseView's Resource class: the ids of the showcase's views, which the device names them by
// (as Android merges a library's ids into the app's).
namespace SharpShowcaseView
{
    public partial class Resource
    {
        public partial class Id
        {
            public static int showcase_title = 0x7e010001;
            public static int showcase_text = 0x7e010002;
            public static int showcase_button = 0x7e010003;
        }
    }
}
