// Stand-in for Android.Content.Context: the app's files and settings on the device's data folder.
namespace Android.Content
{
    public abstract class Context
    {
    }
}
