/*
 * Plots a line chart of daily answer totals. Every stored answer is loaded, grouped by the
 * calendar day it was created and ordered by day. Each day's AnswerNum values are summed into one
 * cyan point labelled with day and month. Loading runs in OnActivityCreated, after OnCreateView
 * has inflated the layout, so the chart view can be found.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using Android.Views;
using SkiaSharp;

namespace Melsalor
{
    public class DepressingFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.DepressingFragment, container, false);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            LoadData();
        }

        protected void LoadData()
        {

            List<Entry> entries = new List<Entry>();
            var answers = Core.Context.Answer.Load();
            var groups = answers.GroupBy(x => x.Created.Date).OrderBy(x => x.Key.Date);

            foreach (var group in groups)
            {
                // Missing answers count as zero, so a day with answers 2, null and 3 gives 5.
                var value = group.Sum(x => x.AnswerNum ?? 0);

                var e = new Entry(value)
                {
                    ValueLabel = value.ToString(),
                    Label = group.Key.ToString("dd.MM"),
                    Color = SKColors.Cyan,
                    GraphGroup = ""
                };

                entries.Add(e);
            }

            // The vertical range is fixed at 0 to 30 instead of following the data.
            var chart = new LineChart
            {
                Entries = entries,
                MinValue = 0,
                MaxValue = 30,
                LabelTextSize = 10,
                Margin = 10,
                DimensionUnitScale = Resources.GetDimensionPixelSize(Resource.Dimension.frame_height)
            };
            var chartView = View.FindViewById<Microcharts.Droid.ChartView>(Resource.Id.chart);

            chartView.Chart = chart;
        }
    }
}
