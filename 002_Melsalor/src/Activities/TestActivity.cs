/*
 * Displays a bar chart from a fixed three-entry sample, one entry negative, on the blank6 layout.
 * OnCreate runs only the base setup; Test loads the layout, builds the entries with labels, value
 * labels and colors, and assigns the chart to the ChartView found there.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using CustomCalendar.Drawing;
using CustomCalendar.DrawModel;
using CustomCalendar.Auxiliaries;
using Ixvirio.Model;
using Ixvirio.Persistence;
using Java.Lang;
using Android.Widget;
using Android.Runtime;
using Microcharts.Droid;
using Microcharts;

namespace Melsalor.Activities
{
    [Activity(Label = "Test", Icon = "@drawable/Icon", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class TestActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

   
        }

        void Test()
        {
            SetContentView(Resource.Layout.blank6);

            // Each entry's ValueLabel repeats its value as text, so the bars are labelled with the
            // numbers they plot.
            var entries = new[]
{
    new Entry(200) { Label = "January", ValueLabel = "200", Color = SkiaSharp.SKColor.Parse ("#266489") },
    new Entry(400) { Label = "February", ValueLabel = "400", Color = SkiaSharp.SKColor.Parse("#68B9C0") },
    new Entry(-100) { Label = "March", ValueLabel = "-100", Color = SkiaSharp.SKColor.Parse("#90D585") }
};

            var chart = new BarChart { Entries = entries };
            var chartView = FindViewById<ChartView>(Resource.Id.chart);
            chartView.Chart = chart;
        }

        static public void Start(Activity context)
        {
            var myIntent = new Intent(context, typeof(TestActivity));
            context.StartActivity(myIntent);
            // The override must follow StartActivity to apply the slide-in-left and
            // slide-out-right animations to this transition.
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
