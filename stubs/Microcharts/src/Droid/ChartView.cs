// Stand-in for Microcharts.Droid.ChartView: the Android view that shows a chart; it draws its Chart on the Canvas it
// is given, so the device prints the entries' labels and values.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Microcharts.Droid
{
    public class ChartView : View
    {
        Chart chart;

        public ChartView(Context context) : base(context)
        {
        }

        public ChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Chart Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                Invalidate();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            if (chart != null)
                chart.Draw(canvas, Width, Height);
        }
    }
}
