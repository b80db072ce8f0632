using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.SectionUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Overview of the life areas. A tap opens the area's detail, the button adds a new area.
    /// </summary>
    [Activity(Label = "Lebensbereiche", ScreenOrientation = ScreenOrientation.Portrait, Icon = "@drawable/Icon")]
    public class Sections : BaseActivity
    {
        private ViewManager<BaseEntry, BaseEntry> viewManager;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Sections);

            InitFrame();
            InitActionButton(Resource.Drawable.Pencil, true);

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        /// <summary>
        /// The list is built again on every resume, so areas added, renamed or deleted in the
        /// editors show at once.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            InitContent();
        }

        private void InitContent()
        {
            // System and deleted areas are hidden; the rest are sorted by name.
            var sections = Core.Context.Section.Load().Where(x => x.IsSystemSection == false && x.Deleted == false).OrderBy(x => x.Bezeichnung);
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().SetSections(SectionClassAdapter.Convert(sections)).GetOverview());

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry != null && entry.EntryType == EntryType.Items)
            {
                SectionDetail.Start(this, int.Parse(entry.IdValue));
            }
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            // No area has the id -1, so the editor starts a new one.
            SectionEdit.Start(this, -1);
        }

        /// <summary>
        /// ClearTop closes the screens above an overview that is already on the stack, so going
        /// back from a detail does not pile up overviews.
        /// </summary>
        public static void Start(Activity context)
        {
            var intent = new Intent(context, typeof(Sections));
            intent.AddFlags(ActivityFlags.ClearTop);
            context.StartActivity(intent);
        }
    }
}
