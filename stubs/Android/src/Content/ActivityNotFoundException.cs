// Stand-in for Android.Content.ActivityNotFoundException: no screen takes the intent.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.Throwable
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
