/*
 * Lists the sections that are neither system sections nor deleted, sorted by Bezeichnung, and lets
 * the user pick one. A tap on a navigation entry writes its id into the static section setters of
 * the edit screens and closes this screen. The calling screen then rebuilds itself in OnResume.
 * Start passes the caller's type as an int from Core.Sources, and InitSource maps that int back to
 * the type.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.SectionUI;
using Ixvirio.Model;

namespace Melsalor.Activities
{
    [Activity(Label = "Lebensbereichauswahl", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class SectionSelection : BaseActivity
    {
        private const string INTENT_SOURCE = "Source";
        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private Type _Source;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SectionSelection);

            InitSource();
            InitFrame();
            InitContent();
        }

        private void InitSource()
        {
            var sourceId = this.Intent.GetIntExtra(INTENT_SOURCE, -1);
            if (sourceId > -1)
            {
                // Reverse lookup over the Core.Sources pairs: Single throws if no type, or more
                // than one type, maps to this id.
                _Source = Core.Sources.Single(x => x.Value == sourceId).Key;
            }
        }

        private void InitContent()
        {
            // The overview layout is built from the filtered, name-ordered sections, so list
            // positions follow that order.
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().SetSections(Core.Context.Section.Load().Where(x => x.IsSystemSection == false && x.Deleted == false).OrderBy(x => x.Bezeichnung).Convert()).GetOverview());

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            // Removing the handler before adding it keeps one subscription even if InitContent
            // runs again.
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The click position indexes straight into ViewCreator.Items, so it relies on the
            // adapter showing Items in the same order; non-Entry rows give null and are ignored.
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry != null)
            {
                if (entry.EntryType == EntryType.Navigation)
                {
                    // int.Parse throws if IdValue is not numeric. TaskEdit.SetSection only writes
                    // into a draft that already exists.
                    TaskEdit.SetSection(int.Parse(entry.IdValue));
                    AimEdit.SetSection(int.Parse(entry.IdValue));
                    BarrierEdit.SetSection(int.Parse(entry.IdValue));
                    TimeframeEdit.SetSection(int.Parse(entry.IdValue));
                    Melsalor.Activities.TimeframeTemplateEdit.SetSection(int.Parse(entry.IdValue));
                    Finish();
                }
            }
        }

        public static void Start(Activity context, Type source)
        {
            var intent = new Intent(context, typeof(SectionSelection));
            intent.AddFlags(ActivityFlags.PreviousIsTop);
            // The indexer throws if the caller's type is not a key in Core.Sources.
            intent.PutExtra(INTENT_SOURCE, Core.Sources[source]);
            context.StartActivity(intent);  
            context.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
        }
    }
}
