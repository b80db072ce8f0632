// Stand-in for Android.Support.V4.Content.ContextCompat: colours from the app's values/*.xml by Resource.Color id.
using Android.Content;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id)
        {
            int? color = context.Device.GetColor(id);
            if (color == null)
                throw new Android.Content.Res.Resources.NotFoundException("Color resource ID #0x" + id.ToString("x"));
            return color.Value;
        }
    }
}
