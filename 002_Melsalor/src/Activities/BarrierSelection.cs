/*
 * The calling screen travels as its number in Core.Sources next to the life area id, and
 * InitSource turns both back into _Source and _IdSection once on create. Every resume lists that
 * area's obstacles that are not deleted, sorted by their text. A click on an obstacle row passes
 * its parsed id to SetBarrier of TimeframeTemplateEdit or TimeframeEdit and closes the picker; the
 * create row opens BarrierEdit on top and keeps the picker open beneath it.
 */
using System;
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
    /// Picker of the obstacles of one life area for TimeframeEdit or TimeframeTemplateEdit; each row
    /// shows the obstacle with its remedy. The picked one goes back to the screen that opened it;
    /// "Neu erstellen" opens BarrierEdit for the life area.
    /// </summary>
    [Activity(Label = "Stolpersteinauswahl", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class BarrierSelection : BaseActivity
    {
        private const string INTENT_SOURCE = "Source";
        private const string INTENT_SECTION = "Section";

        /// <summary>
        /// Row kinds tested by the click handler; rows of any other kind do nothing.
        /// </summary>
        private const int BarrierEntryType = (int)EntryType.Items;
        private const int CreateEntryType = (int)EntryType.Hinzufügen;

        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private Type _Source;
        private int _IdSection;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.BarrierSelection);

            InitSource();
            InitFrame();
        }

        /// <summary>
        /// The list is built on every resume, so an obstacle made on BarrierEdit shows up.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            InitContent();
        }

        private void InitSource()
        {
            int sourceId = Intent.GetIntExtra(INTENT_SOURCE, -1);
            // The number must belong to exactly one source; without the extra the default -1 finds
            // none and Single throws, so only Start may open this screen.
            _Source = Core.Sources.Single(x => x.Value == sourceId).Key;
            _IdSection = Intent.GetIntExtra(INTENT_SECTION, -1);
        }

        private void InitContent()
        {
            // An obstacle with no life area never matches, because a null id is not equal to
            // _IdSection; one moved to another area on BarrierEdit stays off this list.
            var barriers = Core.Context.Barrier.Load().Where(x => x.Section?.Id == _IdSection && !x.Deleted).OrderBy(x => x.Text);

            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().SetBarriers(BarrierWithSolutionClassAdapter.Convert(barriers)).GetBarrierSelection());

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            // Removed before adding because this runs on each resume on the same ListView; without
            // it one click would fire the handler several times.
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Rows that are not an Entry give null and are skipped.
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry == null)
                return;

            if (entry.EntryType == BarrierEntryType)
            {
                // Every source other than TimeframeTemplateEdit goes to TimeframeEdit.
                if (_Source == typeof(TimeframeTemplateEdit))
                    TimeframeTemplateEdit.SetBarrier(int.Parse(entry.IdValue));
                else
                    TimeframeEdit.SetBarrier(int.Parse(entry.IdValue));

                Finish();
            }
            else if (entry.EntryType == CreateEntryType)
            {
                BarrierEdit.StartWithSection(this, _IdSection);
            }
        }

        public static void Start(Activity context, Type source, int idSection)
        {
            var intent = new Intent(context, typeof(BarrierSelection));
            intent.AddFlags(ActivityFlags.PreviousIsTop);
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);
            intent.PutExtra(INTENT_SECTION, idSection);
            context.StartActivity(intent);
            // Has to come right after StartActivity so the slide animation applies to this launch.
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
