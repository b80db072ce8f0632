// Stand-in for Passcode.Google's Resource class: the ids of the passcode screen's views, which the device names them
// by (as Android merges a library's ids into the app's).
namespace Passcode.Google
{
    public partial class Resource
    {
        public partial class Id
        {
            public static int passcode_message = 0x7e030001;
            public static int passcode_input = 0x7e030002;
        }
    }
}
