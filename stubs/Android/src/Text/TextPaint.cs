// Stand-in for Android.Text.TextPaint: the paint of a text view.
using Android.Graphics;

namespace Android.Text
{
    public class TextPaint : Paint
    {
    }
}
