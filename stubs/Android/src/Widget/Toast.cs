// Stand-in for Android.Widget.Toast: a short text; the device shows it with the next `screen`.
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// Show only adds Text to the device's toast list; Cancel does nothing here, while Android's
    /// hides a toast that is showing.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        readonly Context context;

        Toast(Context context, string text, ToastLength duration)
        {
            this.context = context;
            Text = text;
            Duration = duration;
        }

        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text, duration);
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast(context, context.GetString(resId), duration);
        }

        public void SetText(string s)
        {
            Text = s;
        }

        public void Show()
        {
            lock (DeviceViews.Of(context).Toasts)
                DeviceViews.Of(context).Toasts.Add(Text);
        }

        public void Cancel()
        {
        }
    }
}
