/*
 * Lists the repetition intervals from RecurrenceClassAdapter in rows built by Layout. A tap hands
 * the chosen interval's id to TimeframeEdit and closes the screen. Only rows of the Items entry
 * type count as a choice; taps on any other row are ignored.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.TimeframeUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Picker of the repetition modes (keine, täglich, werktags, wöchentlich, monatlich, jährlich)
    /// for TimeframeEdit; the picked mode goes back through TimeframeEdit.SetRecurrence.
    /// </summary>
    [Activity(Label = "Wiederholung", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class RecurrenceSelection : BaseActivity
    {
        /// <summary>
        /// Stored as an int because Entry.EntryType is compared as an int.
        /// </summary>
        private const int RecurrenceEntryType = (int)EntryType.Items;

        private ViewManager<BaseEntry, BaseEntry> viewManager;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.RecurrenceSelection);

            InitFrame();
            InitContent();
        }

        private void InitContent()
        {
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().GetRecurrenceSelection(RecurrenceClassAdapter.GetIntervals()));

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            // Removing before adding keeps a repeated InitContent from attaching the handler
            // twice.
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Assumes list positions match the creator's Items one to one; "as" gives null for
            // rows that are not Entry, and the check below skips them.
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry != null && entry.EntryType == RecurrenceEntryType)
            {
                // IdValue must be an integer string; int.Parse throws FormatException otherwise.
                TimeframeEdit.SetRecurrence(int.Parse(entry.IdValue));
                Finish();
            }
        }

        public static void Start(Activity context)
        {
            var intent = new Intent(context, typeof(RecurrenceSelection));
            // Adds PreviousIsTop before starting, then overrides the transition with the
            // platform's slide-in-left and slide-out-right animations.
            intent.AddFlags(ActivityFlags.PreviousIsTop);
            context.StartActivity(intent);
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
