/*
 * Start turns the calling screen into its number in Core.Sources and adds the life area id;
 * OnCreate reads both back once into _Source and _IdSection. Each resume rebuilds the list from
 * that area's aims that are not deleted, sorted by title. A click on an aim hands its parsed id to
 * the caller's static SetAim and finishes, while the create row opens AimEdit and leaves the
 * picker below it.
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
    /// Picker of the aims of one life area for TimeframeEdit or TimeframeTemplateEdit; the picked
    /// aim goes back to the screen that opened it. "Neu erstellen" opens AimEdit for the life area.
    /// </summary>
    [Activity(Label = "Vorsatzauswahl", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class AimSelection : BaseActivity
    {
        private const string INTENT_SOURCE = "Source";
        private const string INTENT_SECTION = "Section";

        /// <summary>
        /// Row kinds of the selection layout that the click handler tells apart; any other row kind
        /// is ignored.
        /// </summary>
        private const int AimEntryType = (int)EntryType.Items;
        private const int CreateEntryType = (int)EntryType.Hinzufügen;

        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private Type _Source;
        private int _IdSection;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AimSelection);

            InitSource();
            InitFrame();
        }

        /// <summary>
        /// The list is built on every resume, so an aim made on AimEdit shows up.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            InitContent();
        }

        private void InitSource()
        {
            int sourceId = Intent.GetIntExtra(INTENT_SOURCE, -1);
            // Single needs exactly one source with that number: opened without the extra, the
            // default -1 matches none and this throws, so the screen must be started through
            // Start.
            _Source = Core.Sources.Single(x => x.Value == sourceId).Key;
            _IdSection = Intent.GetIntExtra(INTENT_SECTION, -1);
        }

        private void InitContent()
        {
            // Aims without a life area drop out, since a null id never equals _IdSection; an aim
            // whose area was changed on AimEdit is not listed here either.
            var aims = Core.Context.Aim.Load().Where(x => x.Section?.Id == _IdSection && !x.Deleted).OrderBy(x => x.Title);

            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().SetAims(AimClassAdapter.Convert(aims)).GetAimSelection());

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            // Unhooked first because InitContent runs on every resume against the same ListView,
            // which would otherwise call the handler once more per resume.
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry == null)
                return;

            if (entry.EntryType == AimEntryType)
            {
                // Any source other than TimeframeTemplateEdit is treated as TimeframeEdit.
                if (_Source == typeof(TimeframeTemplateEdit))
                    TimeframeTemplateEdit.SetAim(int.Parse(entry.IdValue));
                else
                    TimeframeEdit.SetAim(int.Parse(entry.IdValue));

                Finish();
            }
            else if (entry.EntryType == CreateEntryType)
            {
                AimEdit.StartWithSection(this, _IdSection);
            }
        }

        public static void Start(Activity context, Type source, int idSection)
        {
            var intent = new Intent(context, typeof(AimSelection));
            intent.AddFlags(ActivityFlags.PreviousIsTop);
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);
            intent.PutExtra(INTENT_SECTION, idSection);
            context.StartActivity(intent);
            // Must follow StartActivity directly to set the slide animation for this transition.
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
