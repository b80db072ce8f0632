// Stand-in for Android.Widget.ImageButton: an image that is tapped.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }
    }
}
