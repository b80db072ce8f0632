// Stand-in for Android.Widget.ImageView: shows a drawable (nothing is drawn here).
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        // An image is taken as an icon, 48 pixels square.
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(ResolveSize(48, widthMeasureSpec), ResolveSize(48, heightMeasureSpec));
        }

        // Nothing is drawn, so the image is not kept.
        public void SetImageResource(int resId)
        {
        }
    }
}
