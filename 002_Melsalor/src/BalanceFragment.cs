/*
 * Shows a list of section weighting rows for a date range, built from balance items read through a
 * SQLite-backed provider using the core context's timeframe template, timeframe and evaluation.
 * Callers set the filter and the from and to dates, then call InitContent once the view exists.
 * InitContent builds the adapter, removes the list dividers, sizes the list to its rows and
 * records whether any rows came back, which HasData reports. The filter starts as weekly in
 * OnCreate and is only stored and returned here.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Graphics.Drawables;
using Melsalor.Statistics.Balance;
using Fragment = Android.Support.V4.App.Fragment;

namespace Melsalor
{
    public class BalanceFragment : Fragment
    {
        private LinearLayout layout;

        private SectionWeightingAnalysisAdapter adapter;

        private ListView listView;

        private BalanceFragmentContentFilter _filter;

        private bool _hasData;

        /// <summary>
        /// Both stay DateTime.MinValue until SetFrom and SetTo are called, and are read only when
        /// InitContent builds the adapter.
        /// </summary>
        private DateTime _from, _to;

        public bool HasData
        {
            get { return _hasData; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            _filter = BalanceFragmentContentFilter.Weekly;
            base.OnCreate(savedInstanceState);
        }

        public void SetContentFilter(BalanceFragmentContentFilter filter)
        {
            _filter = filter;
        }

        public BalanceFragmentContentFilter GetContentFilter()
        {
            return _filter;
        }

        public void SetFrom(DateTime date)
        {
            _from = date;
        }

        public void SetTo(DateTime date)
        {
            _to = date;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.BalanceFragment, container, false);
        }

        /// <summary>
        /// Needs View to be non-null, so it must run after OnCreateView; later date changes take
        /// effect only when it is called again.
        /// </summary>
        public void InitContent()
        {
            listView = View.FindViewById<ListView>(Resource.Id.sectionWeighting);
            adapter = new SectionWeightingAnalysisAdapter(
                new BalanceGraphProvider(
                    new Ixvirio.Persistence.Sqlite.Providers.BalanceItemProvider(
                        Core.Context.TimeframeTemplate,
                        Core.Context.Timeframe,
                        Core.Context.Evaluation
                    )
                ),
                Activity.LayoutInflater,
                _from,
                _to
            );
            listView.Adapter = adapter;
            listView.Divider = null;
            listView.DividerHeight = 0;
            // Runs after the adapter is attached so the sizing sees the adapter's rows.
            Util.SetListViewHeightBasedOnChildren(listView);
            _hasData = adapter.Count > 0;
        }
    }
}
