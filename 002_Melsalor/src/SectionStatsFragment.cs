/*
 * Shows each section's average wellbeing for the current day as a list of coloured bars. The
 * fragment inflates its layout, then in OnActivityCreated builds an adapter for today's date and
 * attaches it to the list. The adapter loads the evaluations once and averages wellbeing per
 * section for that day in GetSum. It keeps the result as a dictionary sorted by average, and
 * Count, GetItemId and GetView read that dictionary by position. Each row is a RatioSeekBar on a 0
 * to 8 scale, coloured from the section's six-digit hex code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Ixvirio.Model;

namespace Melsalor
{
    /// <summary>
    /// Fragment for the stats page
    /// </summary>
    public class SectionStatsFragment : Fragment
    {
        /// <summary>
        /// List view for evaluations
        /// </summary>
        public ListView Chart { get; set; }

        /// <summary>
        /// Gets or sets the adapter.
        /// </summary>
        /// <value>The adapter.</value>
        public SectionWellbeingAdapter Adapter { get; set; }

        /// <summary>
        /// Gets the date
        /// </summary>
        /// <value>The date.</value>
        private DateTime Date => DateTime.Now;
        
        /// <summary>
        /// Override method to create the stats view
        /// </summary>
        /// <param name="inflater">The Layout Inflater to be used</param>
        /// <param name="container">The parent view group</param>
        /// <param name="savedInstanceState">The instance saved state</param>
        /// <returns>The view</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // Inflate the layout
        return inflater.Inflate(Resource.Layout.SectionStats, container, false);
    }

    /// <summary>
    /// Runs after OnCreateView, so View already holds the inflated layout that the chart is looked
    /// up in.
    /// </summary>
    public override void OnActivityCreated(Bundle savedInstanceState)
    {
        base.OnActivityCreated(savedInstanceState);

        // Other declarations
        Chart = View.FindViewById<ListView>(Resource.Id.chart);
        // The adapter computes its averages in its constructor, so the list shows the day as it
        // was when the activity was created.
        Adapter = new SectionWellbeingAdapter(Activity, Date);
        Chart.Adapter = Adapter;

        // Remove lines between cells
        Chart.Divider = null;
        // Setting the divider to null alone is not enough; the divider height is zeroed too so no
        // gap remains between rows.
        Chart.DividerHeight = 0;

        // Called last, once the adapter and the zero divider are in place.
        Util.SetListViewHeightBasedOnChildren(Chart);
    }

    }

   public class SectionWellbeingAdapter : BaseAdapter
   {
            public delegate void onValueChanged(int id, int value);
            public event onValueChanged OnValueChanged;

            /// <summary>
            /// Filled once by GetSum in the constructor and never rebuilt; a new adapter is needed
            /// to show changed data.
            /// </summary>
            Dictionary<Section, double> elements;
            LayoutInflater Inflater;
            Android.App.Activity activity;
            DateTime Date;

            Dictionary<Section, double> Elements
            {
                get { return elements; }
            }

            public override int Count
            {
                get
                {
                    return Elements.Count();
                }
            }
            /// <summary>
            /// Field initializers run before the constructor body, so the evaluations are already
            /// loaded when the constructor calls GetSum.
            /// </summary>
            private readonly IEnumerable<Evaluation> _evaluations = Core.Context.Evaluation.Load();


            /// <summary>
            /// Initializes a new instance of the <see cref="Melsalor.SectionWellbeingAdapter"/> class.
            /// </summary>
            /// <param name="activity">Activity.</param>
            public SectionWellbeingAdapter(Android.App.Activity activity, DateTime date)
            {
                // Drops the time of day so only the calendar day is compared in GetSum.
                Date = date.Date;
                Inflater = activity.LayoutInflater;
                this.elements = GetSum();
                this.activity = activity;
            }

            /// <summary>
            /// Gets the sum.
            /// </summary>
            /// <returns>The sum.</returns>
            private Dictionary<Section, double> GetSum()
            {
                Dictionary<Section, double> section_values = new Dictionary<Section, double>();
                // Matches on the formatted short date, so an evaluation counts only if its
                // timeframe begins on the same calendar day.
                var evaluations = _evaluations.Where(x => x.Timeframe.Begin.ToShortDateString() == Date.ToShortDateString()).ToList();

                foreach (Evaluation eval in evaluations)
                {
                    // System and deleted sections get no row.
                    if (eval.Timeframe.Section.IsSystemSection || eval.Timeframe.Section.Deleted)
                        continue;
                    // A section is averaged the first time one of its evaluations is met, so its
                    // later evaluations are skipped here.
                    if (section_values.ContainsKey(eval.Timeframe.Section))
                        continue;

                    // Collects every evaluation of the day for this section, matched by Id.
                    var sectionEvaluations = evaluations.FindAll(x => x.Timeframe.Section.Id == eval.Timeframe.Section.Id);
                    double value = 0;
                    // Add all timeframes of day
                    foreach (Evaluation sectionEvaluation in sectionEvaluations)
                    {
                        value += sectionEvaluation.Wellbeeing;
                    }
                    // Example: wellbeing 4, 6 and 8 sum to 18, and 18 / 3 gives 6. A sum of 0
                    // stays 0 without dividing.
                    if (value > 0)
                        value /= sectionEvaluations.Count();
                    section_values.Add(eval.Timeframe.Section, value);
                }

                // Sorts the pairs by average, highest first, before copying them into the returned
                // dictionary.
                return section_values.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, y => y.Value);
            }

            /// <summary>
            /// Get Item
            /// </summary>
            /// <returns>The item.</returns>
            /// <param name="position">Position.</param>
            public override Java.Lang.Object GetItem(int position)
            {
                return null;
            }

            /// <summary>
            /// Returns the section and its average at the given position; GetView uses this instead
            /// of GetItem.
            /// </summary>
            public KeyValuePair<Section, double> GetExplicitItem(int position)
            {
                return Elements.ElementAt(position);
            }

            public override long GetItemId(int position)
            {
                // Uses the section's Id as the row id.
                return Elements.ToList()[position].Key.Id.Value;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                KeyValuePair<Section, double> item = GetExplicitItem(position);
                View view = null;
                if (item.Key != null)
                {
                    // A new row is inflated on each call; convertView is not used.
                    view = Inflater.Inflate(Resource.Layout.SectionWeightingAnalysisItem, parent, false);
                    var progressChart = view.FindViewById<RatioSeekBar>(Resource.Id.ratio_seekbar);
                    progressChart.MaxValue = 8;
                    progressChart.BackgroundColor = ParseColorString(item.Key.Color.RGBCode);
                    progressChart.InBarTextColor = item.Key.Color.UseBrightFont ? Android.Graphics.Color.White : Android.Graphics.Color.Black;
                    progressChart.Text = item.Key.Bezeichnung;
                    progressChart.MinValue = 0;
                    // The bar position is truncated to a whole number, so an average of 5.67 fills
                    // to 5 while 5.67 is displayed.
                    progressChart.CurrentValue = (int)item.Value;
                    progressChart.CurrentValueShown = Math.Round(item.Value, 2);
                    progressChart.TitleFontSizeOverride = 30;
                    progressChart.RelatedValueShown = 0;
                    progressChart.DrawRelatedValue = false;
                    progressChart.ActualValueDefinition = "Durchschnittliches Wohlbefinden";

                    // Repaint is called after all properties are set so the bar draws with them.
                    progressChart.Repaint();
                }

                return view;

            }

            private static Android.Graphics.Color ParseColorString(string rgb)
            {
                // Needs exactly six characters, two hex digits each for red, green and blue. For
                // example, "FF8000" gives 255, 128 and 0. A character that is not a hex digit
                // makes Convert.ToInt32 throw.
                if (rgb.Length != 6)
                    throw new ArgumentException("rgb bad format");

                string rs = string.Format("{0}{1}", rgb[0], rgb[1]);
                string gs = string.Format("{0}{1}", rgb[2], rgb[3]);
                string bs = string.Format("{0}{1}", rgb[4], rgb[5]);

                int r = Convert.ToInt32(rs, 16);
                int g = Convert.ToInt32(gs, 16);
                int b = Convert.ToInt32(bs, 16);
                return new Android.Graphics.Color(r, g, b);
            }

        }
}
