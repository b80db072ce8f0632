/*
 * Lays out a view at the given size, renders it into a new ARGB_8888 bitmap and returns the
 * bitmap, or null if any step throws.
 */
using Android.Graphics;
using Android.Views;

namespace CustomCalendar.CCalendar.Drawing.Utils
{
    public class Util
    {
        public static Bitmap LoadBitmapFromView(View v, int width, int height)
        {
            try
            {
                Bitmap b = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                Canvas c = new Canvas(b);
                v.Layout(0, 0, width, height);
                v.Draw(c);

                return b;
            }
            catch { }

            return null;
        }
    }
}
