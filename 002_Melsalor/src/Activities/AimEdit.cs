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

namespace Melsalor.Activities
{
    /// <summary>
    /// Creates or edits an aim (Vorsatz): its title and its life area.
    /// </summary>
    [Activity(Label = "Vorsatz", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class AimEdit : BaseActivity
    {
        private const string INTENT_ID = "Selected";
        private const string INTENT_DEFAULT_SECTION = "DefaultSection";

        private ViewManager<BaseEntry, BaseEntry> viewManager;

        /// <summary>
        /// Static so the draft outlives this activity while SectionSelection is open; SetSection
        /// writes into it from there. It is cleared on back and after save.
        /// </summary>
        private static AimModel _SavedInstance;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AimEdit);

            InitRestore();
            InitFrame();
            InitActionButton(Resource.Drawable.icon_48_save, true);

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        /// <summary>
        /// The form is built on every resume, so a section picked in SectionSelection shows.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            InitSection();
            InitContent();
        }

        public bool IsValid
        {
            get
            {
                StoreData();
                return !string.IsNullOrEmpty(_SavedInstance.Text) && _SavedInstance.IdSection.HasValue;
            }
        }

        /// <summary>
        /// Every start begins a new draft: the stored aim, or an empty one in the given section.
        /// </summary>
        private void InitRestore()
        {
            int id = Intent.GetIntExtra(INTENT_ID, -1);
            _SavedInstance = id > -1 ? new AimModel(Core.Context.Aim.Load(id)) : new AimModel();

            int idSection = Intent.GetIntExtra(INTENT_DEFAULT_SECTION, -1);
            if (idSection > -1)
            {
                _SavedInstance.IdSection = idSection;
            }
        }

        /// <summary>
        /// SetSection only stores the id, so the name and the toolbar colour are loaded here.
        /// </summary>
        private void InitSection()
        {
            if (_SavedInstance.IdSection.HasValue)
            {
                var section = Core.Context.Section.Load(_SavedInstance.IdSection.Value);
                _SavedInstance.SectionText = section.Bezeichnung;
                SetToolbarColor("#" + section.Color.RGBCode);
            }
        }

        private void StoreData()
        {
            _SavedInstance.Text = (viewManager.ViewCreator.Items.Single(x => x.EntryType == EntryType.Text) as Entry).Value?.ToString();
        }

        private void InitContent()
        {
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), new Layout().GetAimEdit(_SavedInstance));

            var lstContent = FindViewById<ListView>(Resource.Id.lstContent);
            lstContent.Adapter = viewManager.Adapter;
            lstContent.ItemClick -= ListView_ItemClick;
            lstContent.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry != null && entry.EntryType == EntryType.SectionId)
            {
                // Keeps the typed title in the draft while the picker is open.
                StoreData();
                SectionSelection.Start(this, typeof(AimEdit));
            }
        }

        public override void OnBackPressed()
        {
            _SavedInstance = null;
            base.OnBackPressed();
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            if (IsValid == false)
            {
                Toast.MakeText(this, "Lebensbereichauswahl und Bezeichnung sind Pflichtfelder!", ToastLength.Long).Show();
                return;
            }

            var section = Core.Context.Section.Load(_SavedInstance.IdSection.Value);
            var aim = _SavedInstance.Id.HasValue ? Core.Context.Aim.Load(_SavedInstance.Id.Value) : Core.Context.Aim.New(section);
            aim = _SavedInstance.Transfer(aim, section);
            _SavedInstance = null;
            Core.Context.Aim.Save(aim);

            Finish();
        }

        /// <summary>
        /// Without a draft there is nothing to attach the section to, so the call does nothing.
        /// </summary>
        public static void SetSection(int idSection)
        {
            if (_SavedInstance != null)
            {
                _SavedInstance.IdSection = idSection;
            }
        }

        public static void StartWithSection(Activity context, int idSection)
        {
            var intent = new Intent(context, typeof(AimEdit));
            intent.PutExtra(INTENT_DEFAULT_SECTION, idSection);
            context.StartActivity(intent);
        }

        public static void Start(Activity context, int id)
        {
            var intent = new Intent(context, typeof(AimEdit));
            intent.PutExtra(INTENT_ID, id);
            context.StartActivity(intent);
        }
    }
}
