/*
 * A drawing layer built on Base that draws nothing beyond the View default. Calendar's InitLayers
 * does not create it.
 */
using Android.Content;
using Android.Runtime;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace CustomCalendar.Drawing
{
    public class HoverLayer : Base
    {
        public HoverLayer(Context context, Calendar baseView) : base(context, baseView) { }
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }
    }
}
