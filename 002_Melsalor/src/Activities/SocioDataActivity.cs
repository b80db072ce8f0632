using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Adapters.FormularBuilder.GraduationUI;
using Ixvirio.Source.Android.Source.Model;

using SocioDataUI = Melsalor.Adapters.FormularBuilder.SocioDataUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// Socio-demographic data: age, school degree, daily use, apps used and use at work. The
    /// degree is picked from a list shown in place of the form; the apps in AppUsageSelection,
    /// which writes into SavedInstance.
    /// </summary>
    [Activity(Label = "Soziodemographische Daten", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class SocioDataActivity : BaseActivity
    {
        private ViewManager<BaseEntry, BaseEntry> viewManager;
        private bool _GraduationSelection;

        /// <summary>
        /// The data being edited, loaded from the settings when the screen opens. Static so that
        /// AppUsageSelection can read and change it.
        /// </summary>
        public static SocioData SavedInstance { get; private set; }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SocioDataActivity);

            SavedInstance = Settings.GetSocioData();

            InitFrame();
            InitActionButton(Resource.Drawable.icon_48_save, true);

            var fab = FindViewById<FloatingActionButton>(Resource.Id.fab);
            fab.Click -= Fab_Click;
            fab.Click += Fab_Click;
        }

        /// <summary>
        /// The form is built on every resume, so the apps chosen in AppUsageSelection are in it.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            InitContent();
        }

        private void InitContent()
        {
            _GraduationSelection = false;
            SetList(new SocioDataUI.Layout().SetModel(SavedInstance).Get(Settings.SimpleMode));
            FindViewById<FloatingActionButton>(Resource.Id.fab).Show();
        }

        private void InitGraduationSelection()
        {
            StoreData();
            _GraduationSelection = true;
            SetList(new Layout().SetGraduations(new GraduationProvider().Get()).Get(Settings.SimpleMode));
            FindViewById<FloatingActionButton>(Resource.Id.fab).Hide();
        }

        private void SetList(IEnumerable<BaseEntry> entries)
        {
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), entries);

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        /// <summary>
        /// Reads the typed numbers and the toggle into SavedInstance; an empty number counts as 0.
        /// </summary>
        private void StoreData()
        {
            int number;
            SavedInstance.Age = int.TryParse(GetValue(SocioDataUI.EntryType.Alter), out number) ? number : 0;
            SavedInstance.SmartphoneUsageHours = int.TryParse(GetValue(SocioDataUI.EntryType.SmartphoneNutzungZeit), out number) ? number : 0;
            SavedInstance.SmartphoneUsageAtWork = bool.Parse(GetValue(SocioDataUI.EntryType.SmartphoneAufArbeit));
        }

        private string GetValue(SocioDataUI.EntryType entryType)
        {
            return (viewManager.ViewCreator.Items.Single(x => x.EntryType == (int)entryType) as Entry).Value?.ToString();
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            if (entry == null)
                return;

            if (_GraduationSelection)
            {
                // The degree id travels as the row's value.
                SavedInstance.GraduationId = int.Parse(entry.Value.ToString());
                InitContent();
            }
            else if (entry.EntryType == (int)SocioDataUI.EntryType.Schulabschluss)
            {
                InitGraduationSelection();
            }
            else if (entry.EntryType == (int)SocioDataUI.EntryType.SmartphoneNutzungApps)
            {
                StoreData();
                AppUsageSelection.Start(this);
            }
        }

        private void Fab_Click(object sender, EventArgs e)
        {
            StoreData();
            Settings.SaveSocioData(SavedInstance);

            Toast.MakeText(this, "Die Daten wurden gespeichert.", ToastLength.Short).Show();
            Finish();
        }

        /// <summary>
        /// Back from the degree list returns to the form; back from the form leaves without saving.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_GraduationSelection)
            {
                InitContent();
                return;
            }

            base.OnBackPressed();
        }

        public static void ClearApps()
        {
            SavedInstance.SmartphoneAppUsage = 0;
        }

        public static void AddApp(SmartphoneAppFlags app)
        {
            SavedInstance.AddApp(app);
        }

        public static void RemoveApp(SmartphoneAppFlags app)
        {
            SavedInstance.RemoveApp(app);
        }

        public static void Start(Activity context)
        {
            var intent = new Intent(context, typeof(SocioDataActivity));
            context.StartActivity(intent);
        }
    }
}
