using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.SectionUI;
using Melsalor.Service;

using ColorUI = Melsalor.Adapters.FormularBuilder.ColorUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Edits one life area: name, notes, colour, evaluate and remind. An id that is not found
    /// starts a new area. The colour is picked from the ColorUI list, shown in place of the form
    /// until a colour is tapped or back is pressed.
    /// </summary>
    [Activity(Label = "Lebensbereich", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class SectionEdit : BaseActivity
    {
        private const string INTENT_ID = "SectionId";

        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private SectionModel _Model;
        private bool _ColorSelection;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SectionEdit);

            InitModel();
            InitFrame();
            InitContent();
            InitActionButton(Resource.Drawable.icon_48_save, true);

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        private void InitModel()
        {
            var section = Core.Context.Section.Load(Intent.GetIntExtra(INTENT_ID, -1));

            _Model = section != null ? new SectionModel(section) : new SectionModel();
            Title = section != null ? section.Bezeichnung : "Neuer Lebensbereich";
            SetToolbarColor(_Model.RGBColor);
        }

        private void InitContent()
        {
            _ColorSelection = false;
            SetList(new Layout().GetEdit(_Model));
            FindViewById<FloatingActionButton>(Resource.Id.fab).Show();
        }

        /// <summary>
        /// Each colour carries the name of another area that already uses it.
        /// </summary>
        private void InitColorSelection()
        {
            StoreData();
            _ColorSelection = true;

            var colors = ColorUI.ClassAdapter.Convert(Core.Context.Color.Load().OrderBy(x => x.Sort));
            var sections = Core.Context.Section.Load().Where(x => x.IsSystemSection == false && x.Deleted == false && x.Id != _Model.Id);
            SetList(new ColorUI.Layout().SetColors(colors).SetSections(sections).GetOverview());
            FindViewById<FloatingActionButton>(Resource.Id.fab).Hide();
        }

        private void SetList(System.Collections.Generic.IEnumerable<BaseEntry> entries)
        {
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), entries);
            viewManager.ViewCreator.OnActionTriggered += ViewCreator_OnActionTriggered;

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        /// <summary>
        /// Reads what is typed and toggled in the form into the model.
        /// </summary>
        private void StoreData()
        {
            _Model.Bezeichnung = GetValue(EntryType.Text);
            _Model.Notiz = GetValue(EntryType.Notice);
            _Model.Evaluate = bool.Parse(GetValue(EntryType.Evaluate));
            _Model.Remind = bool.Parse(GetValue(EntryType.Remind));
        }

        private string GetValue(int entryType)
        {
            return (viewManager.ViewCreator.Items.Single(x => x.EntryType == entryType) as Entry).Value?.ToString();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry == null)
                return;

            if (_ColorSelection)
            {
                _Model.IdColor = int.Parse(entry.IdValue);
                _Model.RGBColor = entry.Value.ToString();
                SetToolbarColor(_Model.RGBColor);
                InitContent();
            }
            else if (entry.EntryType == EntryType.Color)
            {
                InitColorSelection();
            }
        }

        /// <summary>
        /// The delete row of a stored area asks first; deleting is a soft delete.
        /// </summary>
        private void ViewCreator_OnActionTriggered(object triggeredItem, TriggerAction action)
        {
            var entry = triggeredItem as Entry;

            if (action == TriggerAction.ItemDeleted && entry != null && entry.EntryType == EntryType.Delete)
            {
                DialogService.GetInstance().CreateYesNo(this, "Möchten Sie diesen Lebensbereich löschen?", Delete, delegate { });
            }
        }

        private void Delete()
        {
            var section = Core.Context.Section.Load(_Model.Id.Value);
            section.Deleted = true;
            Core.Context.Section.Save(section);

            // The area's detail is gone with it, so the overview opens and clears it off the stack.
            Sections.Start(this);
            Finish();
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            StoreData();

            if (string.IsNullOrWhiteSpace(_Model.Bezeichnung) || _Model.IdColor.HasValue == false)
            {
                Toast.MakeText(this, "Bezeichnung und Farbe sind Pflichtfelder!", ToastLength.Long).Show();
                return;
            }

            var section = _Model.Id.HasValue ? Core.Context.Section.Load(_Model.Id.Value) : Core.Context.Section.New();
            section = _Model.Transfer(section, Core.Context.Color.Load(_Model.IdColor.Value));
            Core.Context.Section.Save(section);

            Finish();
        }

        /// <summary>
        /// Back from the colour list returns to the form; back from the form leaves without saving.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_ColorSelection)
            {
                InitContent();
                return;
            }

            base.OnBackPressed();
        }

        public static void Start(Activity context, int sectionId)
        {
            var intent = new Intent(context, typeof(SectionEdit));
            intent.PutExtra(INTENT_ID, sectionId);
            context.StartActivity(intent);
        }
    }
}
