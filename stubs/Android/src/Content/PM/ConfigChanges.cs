// Stand-in for Android.Content.PM.ConfigChanges.
namespace Android.Content.PM
{
    [System.Flags]
    public enum ConfigChanges
    {
        Keyboard = 16,
        KeyboardHidden = 32,
        Locale = 4,
        Orientation = 128,
        ScreenLayout = 256,
        ScreenSize = 1024,
        UiMode = 512
    }
}
