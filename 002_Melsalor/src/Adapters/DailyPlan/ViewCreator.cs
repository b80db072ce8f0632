/*
 * Turns daily-plan entries into rows for an Android list adapter. Assigning Items rebuilds a
 * private position list, and ItemsCount, GetItemId and GetView index into that list rather than
 * into Items. With collapseEvaluated set, evaluated entries are dropped from the positions and one
 * header row shows how many there are; otherwise each entry gets its own row in input order. Every
 * GetView call inflates a new view and fills it from the entry at that position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace Melsalor.Adapters.DailyPlan
{
    public class ViewCreator : IViewCreator<Entry>
    {
        /// <summary>
        /// Set once in the constructor and read only by CreatePositions, so it shapes the positions
        /// from the next Items assignment on.
        /// </summary>
        private bool collapseEvaluated;
        private enum RenderOption
        {
            Header,
            Item,
            Footer
        }

        public event onActionTriggered OnActionTriggered;
        public event onValueSelected OnValueSelected;
        public event onDatasetChanged OnDatasetChanged;
        public event onItemsSwapped OnItemsSwapped;

        private IEnumerable<Entry> items;
        public IEnumerable<Entry> Items
        {
            get { return items; }
            // Positions are built only here, so Items must be assigned before ItemsCount,
            // GetItemId or GetView are used.
            set 
            { 
                items = value;
                ItemPositions = CreatePositions(value);
            }
        }
        /// <summary>
        /// Counts rows, not entries: with collapsing on, five entries of which two are evaluated
        /// give one header plus three items, so 4.
        /// </summary>
        public int ItemsCount { get { return ItemPositions.Count(); } }
        public LayoutInflater Inflater { get; set; }

        private List<KeyValuePair<object, RenderOption>> ItemPositions { get; set; }


        public ViewCreator(LayoutInflater inflater, bool collapseEvaluated)
        {
            Inflater = inflater;
            this.collapseEvaluated = collapseEvaluated;
        }


        public int GetItemId(int position)
        {
            // The collapsed header yields -1, the Id of the placeholder entry CreatePositions
            // creates for it.
            return (ItemPositions[position].Key as IObjectId).Id;
        }

        public bool IsMoveable(int position)
        {
            return false;
        }

        public bool IsEnabled(int position)
        {
            return true;
        }

        public bool IsSwapable(int swapItem, int with)
        {
            return false;
        }

        public void Swap(int swapItem, int with)
        {

        }

        public View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            if (Inflater == null)
                throw new ArgumentNullException("Inflater");

            var positionItem = ItemPositions[position];
            var item = positionItem.Key;
            switch (positionItem.Value)
            {
                case RenderOption.Header:
                    view = CreateHeader(item as Entry, parent);
                    break;
                case RenderOption.Item:
                    view = CreateItem(item as Entry, parent);
                    break;
            }
            return view;
        }

        private View CreateHeader(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.header_daily_plan, parent, false);
            var txtHeader = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_color_indicator);
            // Counts over Items, the full set, so the header reports the evaluated entries whose
            // rows were left out.
            txtHeader.Text = Items.Count(x => x.IsEvaluated).ToString();
            return view;
        }

        private View CreateItem(Entry item, ViewGroup parent)
        {
            var view = Inflater.Inflate(Resource.Layout.row_daily_plan, parent, false);
            var txtColorIndicator = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_color_indicator);
            var txtTime = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_time);
            var txtContent = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_content);
            var txtPercent = view.FindViewById<TextView>(Resource.Id.row_daily_plan_txt_percent);
            var listItemContainer = view.FindViewById<LinearLayout>(Resource.Id.row_daily_plan_container);

            // Assumes the row layout's container background is a GradientDrawable; another
            // background type would make this null. Mutate gives the row its own drawable state,
            // which rows inflated from the same resource would otherwise share.
            var gradientBackgroundDrawable = (listItemContainer.Background.Mutate() as GradientDrawable);
            gradientBackgroundDrawable.SetColor(Color.ParseColor(item.RGBColor).ToArgb());

            // Upper-cases the first two characters of the section, or the only one for a
            // one-character section: "Math" becomes "MA".
            txtColorIndicator.Text = item.Section.Substring(0, item.Section.Length > 1 ? 2 : 1).ToUpper();
            txtTime.Text = string.Format("{0} - {1}", item.Begin.ToShortTimeString(), item.End.ToShortTimeString());
            txtContent.Text = !string.IsNullOrEmpty(item.Text) ? item.Text : item.Section; 
            txtPercent.Text = string.Format("{0} / {1}", item.ActivitiesDone, item.ActivitiesTotal); 

            // The done/total counter, such as "3 / 5", shows only when the entry has activities.
            txtPercent.Visibility = item.ActivitiesTotal > 0 ? ViewStates.Visible : ViewStates.Gone;

            // Evaluation overrides the counter: the same field becomes a dark green label at
            // 13dip, shown even without activities.
            if (item.IsEvaluated)
            {
                txtPercent.Visibility = ViewStates.Visible;
                txtPercent.Text = "Bewertet";
                txtPercent.SetTextColor(Color.DarkGreen);
                txtPercent.SetTextSize(Android.Util.ComplexUnitType.Dip, 13);
            }

            return view;
        }

        private List<KeyValuePair<object, RenderOption>> CreatePositions(IEnumerable<Entry> elements)
        {
            var result = new List<KeyValuePair<object, RenderOption>>();

            if (collapseEvaluated)
            {
                // One header stands for all evaluated entries and is added only if at least one
                // exists, so with none evaluated the list starts with item rows.
                if (elements.Any(x => x.IsEvaluated))
                    result.Add(new KeyValuePair<object, RenderOption>(new Entry() { Id = -1 }, RenderOption.Header));
            }

            var itemsToRender = collapseEvaluated ? elements.Where(x => !x.IsEvaluated) : elements;
            foreach (var e in itemsToRender)
            {
                result.Add(new KeyValuePair<object, RenderOption>(e, RenderOption.Item));
            }

            return result;
        }

    }
}
