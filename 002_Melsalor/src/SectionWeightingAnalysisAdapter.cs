using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Melsalor.Statistics.Balance;
using Ixvirio.Model;
using static System.String;

namespace Melsalor
{
    /// <summary>
	/// Handles the creation and population of views for the Bar chart
	/// </summary>
    public class SectionWeightingAnalysisAdapter : BaseAdapter
    {
        public delegate void onValueChanged(int id, int value);
        public event onValueChanged OnValueChanged;

        /// <summary>
		/// The inflater used for layout xml
		/// </summary>
        private readonly LayoutInflater _inflater;

        /// <summary>
		/// The time period for the balance graph
		/// </summary>
        private readonly DateTime _from, _to;

        /// <summary>
		/// Provider for all BalanceGraph-related information
		/// </summary>
        private readonly BalanceGraphProvider _provider;

        /// <summary>
		/// All items of the balance graph
		/// </summary>
        private ICollection<BalanceGraph> _items;

        /// <summary>
		/// Gets all graph items
		/// </summary>
        protected ICollection<BalanceGraph> Items
        {
            get
            {
                // The graph list is fetched once, on first access, and then cached for the
                // lifetime of the adapter, so later changes in the provider are not picked up.
                return _items ?? (_items = _provider.GetGraphs(_from, _to).ToList());
            }
        }

        /// <summary>
		/// Create new Adapter
		/// </summary>
		public SectionWeightingAnalysisAdapter(BalanceGraphProvider provider, LayoutInflater inflater, DateTime from, DateTime to) : base()
        {
            _provider = provider ?? throw new ArgumentNullException("provider");
            _inflater = inflater ?? throw new ArgumentNullException("inflater");

            // An empty range (from equal to to) is accepted; only a reversed range is rejected.
            if (from > to)
                throw new Java.Lang.IllegalArgumentException();

            _from = from;
            _to = to;
        }

        /// <summary>
		/// Gets the number of graph items
		/// </summary>
        public override int Count
        {
            get
            {
                return Items.Count;
            }
        }

        /// <summary>
		/// Override method to return an item from the adapter
		/// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // find the item to render in that position from the BalanceGraph returned by the Provider
            // remember that it returns a list of sections
            var item = Items.ElementAtOrDefault(position);

            View view = null;

            // check if item exists
            if (item != null)
            {
                // inflate the layout
                view = _inflater.Inflate(Resource.Layout.SectionWeightingAnalysisItem, parent, false);
                var progressChart = view.FindViewById<RatioSeekBar>(Resource.Id.ratio_seekbar);

                progressChart.MaxValue = 0;

                // Use this max value for the whole chart
                
                double allSetPointTimes = Items.OrderByDescending(x => x.SetPointTime).First().SetPointTime.TotalSeconds;
                double allActualTimes = Items.OrderByDescending(x => x.ActualTime).First().ActualTime.TotalSeconds;
                // Values are in whole seconds, so an int covers durations of about 68 years before
                // Convert.ToInt32 overflows.
                progressChart.MaxValue = Math.Max(Convert.ToInt32(allSetPointTimes), Convert.ToInt32(allActualTimes));

                // fetch the section model from the db
                Section section = Core.Context.Section.Load(item.Id);
                // A section that cannot be loaded leaves its row as an empty bar; the position
                // still counts in Count.
                if (section == null) return view;

                // Set the section color as the progress bar color
                // and set the in bar text color as the sections bright font setting
                progressChart.BackgroundColor = ParseColorString(section.Color.RGBCode);
                progressChart.InBarTextColor = section.Color.UseBrightFont ? Android.Graphics.Color.White : Android.Graphics.Color.Black;

                // Set section details
                progressChart.Text = section.Bezeichnung;
                progressChart.MinValue = 0;
                // Bars are sized in seconds, while the labels show hours rounded to two decimals,
                // for example 5400 seconds shown as 1.5.
                progressChart.CurrentValue = Convert.ToInt32(item.ActualTime.TotalSeconds);
                progressChart.RelatedValue = Convert.ToInt32(item.SetPointTime.TotalSeconds);
                progressChart.CurrentValueShown = Math.Round(item.ActualTime.TotalHours, 2);
                progressChart.RelatedValueShown = Math.Round(item.SetPointTime.TotalHours, 2);
                // Call repaint to initial them
                progressChart.Repaint();
            }

            return view;

        }

        /// <summary>
        /// Expects exactly six hex digits without a leading '#', for example "FF8000" giving red
        /// 255, green 128, blue 0. Any other length throws, and non-hex characters make
        /// Convert.ToInt32 throw a FormatException.
        /// </summary>
        private static Android.Graphics.Color ParseColorString(string rgb)
        {
            if (rgb.Length != 6)
                throw new ArgumentException("rgb bad format");

            string rs = Format("{0}{1}", rgb[0], rgb[1]);
            string gs = Format("{0}{1}", rgb[2], rgb[3]);
            string bs = Format("{0}{1}", rgb[4], rgb[5]);

            int r = Convert.ToInt32(rs, 16);
            int g = Convert.ToInt32(gs, 16);
            int b = Convert.ToInt32(bs, 16);
            return new Android.Graphics.Color(r, g, b);
        }

        /// <summary>
		/// Override method to return item id
		/// </summary>
        public override long GetItemId(int position)
        {
            // Positions past the end yield -1 instead of throwing.
            if (Items.Count <= position)
                return -1;

            return Items.ElementAt(position).Id;
        }

    }
}
