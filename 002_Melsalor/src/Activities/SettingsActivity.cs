/*
 * Shows one of two lists in the same ListView: the settings list built from Settings, or the sync
 * permission list built from Settings.SyncSettings. _SyncPermissionSelection records which list is
 * shown and decides how taps and reported changes are read. Row taps run an action or open another
 * screen, while changes reported by the view creator are written straight into Settings. Two of
 * the number fields are also pushed into the reminder routine and the calendar drawing. Each
 * switch of list builds a new view manager with fresh entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Melsalor.Adapters;
using Melsalor.Adapters.FormularBuilder;
using Melsalor.Services;
using Ixvirio.Source.Android.Source.Model;

using SettingsUI = Melsalor.Adapters.FormularBuilder.SettingsUI;
using SyncPermissionUI = Melsalor.Adapters.FormularBuilder.SyncPermissionUI;

namespace Melsalor.Activities
{
    /// <summary>
    /// The settings list. Toggles and numbers are stored as soon as they change; the data privacy
    /// row shows the sync permissions in place of the list until back is pressed.
    /// </summary>
    [Activity(Label = "Einstellungen", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan, Icon = "@drawable/Icon")]
    public class SettingsActivity : BaseActivity
    {
        private ViewManager<BaseEntry, BaseEntry> viewManager;
        /// <summary>
        /// While true, taps are ignored and every reported change is read as a permission toggle.
        /// </summary>
        private bool _SyncPermissionSelection;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SettingsActivity);

            InitFrame();
            InitContent();
        }

        private void InitContent()
        {
            _SyncPermissionSelection = false;
            Title = "Einstellungen";
            // The list is built from the current Settings, so coming back from the permission list
            // shows the stored values.
            SetList(new SettingsUI.Layout().Get(Settings));
        }

        private void InitSyncPermission()
        {
            _SyncPermissionSelection = true;
            Title = "Datenschutz";
            SetList(new SyncPermissionUI.Layout().SetModel(Settings.SyncSettings).Get(Settings.SimpleMode));
        }

        /// <summary>
        /// A new ViewCreator is made on each call, so the OnActionTriggered subscription belongs to
        /// that list only. ItemClick is removed before it is added, so it fires once however often
        /// the list is swapped.
        /// </summary>
        private void SetList(IEnumerable<BaseEntry> entries)
        {
            viewManager = new ViewManager<BaseEntry, BaseEntry>(new ViewCreator(LayoutInflater), entries);
            viewManager.ViewCreator.OnActionTriggered += ViewCreator_OnActionTriggered;

            var listView = FindViewById<ListView>(Resource.Id.lstContent);
            listView.Adapter = viewManager.Adapter;
            listView.ItemClick -= ListView_ItemClick;
            listView.ItemClick += ListView_ItemClick;
        }

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Entry entry = viewManager.ViewCreator.Items.ElementAt(e.Position) as Entry;

            // Rows of the permission list only report changes, so taps there do nothing; rows that
            // are not an Entry are skipped too.
            if (entry == null || _SyncPermissionSelection)
                return;

            // The entry type is stored as an int and read with the settings enum; a type with no
            // case does nothing.
            switch ((SettingsUI.EntryType)entry.EntryType)
            {
                case SettingsUI.EntryType.ResetValues:
                    Settings.ResetGuides();
                    Toast.MakeText(this, "Alle Hinweise werden wieder angezeigt.", ToastLength.Short).Show();
                    break;
                case SettingsUI.EntryType.SocioData:
                    SocioDataActivity.Start(this);
                    break;
                case SettingsUI.EntryType.SyncCoach:
                    SyncNow();
                    break;
                case SettingsUI.EntryType.PrivacyPolicy:
                    InitSyncPermission();
                    break;
                case SettingsUI.EntryType.CeProduct:
                    CeProductActivity.Start(this);
                    break;
            }
        }

        /// <summary>
        /// Toggles and number fields write their text into the entry's value before they report.
        /// </summary>
        private void ViewCreator_OnActionTriggered(object triggeredItem, TriggerAction action)
        {
            var entry = triggeredItem as Entry;

            // A null value means there is nothing to store, and bool.Parse below would throw on
            // it.
            if (entry == null || entry.Value == null)
                return;

            var value = entry.Value.ToString();

            if (_SyncPermissionSelection)
            {
                // Every row reported in the permission list must carry "True" or "False" text;
                // bool.Parse ignores case.
                SetSyncPermission((SyncPermissionUI.EntryType)entry.EntryType, bool.Parse(value));
                return;
            }

            int number;
            switch ((SettingsUI.EntryType)entry.EntryType)
            {
                case SettingsUI.EntryType.SimpleMode:
                    Settings.SimpleMode = bool.Parse(value);
                    break;
                case SettingsUI.EntryType.AutoSync:
                    Settings.AutoSyncEnabled = bool.Parse(value);
                    break;
                case SettingsUI.EntryType.OnlyWifiSync:
                    Settings.OnlyWifiSync = bool.Parse(value);
                    break;
                case SettingsUI.EntryType.ReminderTimeframe:
                    // Text that does not parse, such as an empty field, leaves the stored setting
                    // unchanged. For example, "15" sets the setting to 15 and the reminder time to
                    // 15 minutes, and "90" gives a TimeSpan of 1 h 30 min.
                    if (int.TryParse(value, out number))
                    {
                        Settings.DefaultTimeframeReminder = number;
                        Melsalor.Notification.Procedures.AfterCare.TimeframeBeginRoutine.ReminderTime = new TimeSpan(0, number, 0);
                    }
                    break;
                case SettingsUI.EntryType.DefaultDuration:
                    // Same parse rule as above; the duration goes to both the setting and the
                    // calendar's default timeframe length.
                    if (int.TryParse(value, out number))
                    {
                        Settings.DefaultTimeframeDuration = number;
                        CustomCalendar.Drawing.Configuration.DefaultLengthTimeframe = number;
                    }
                    break;
            }
        }

        private void SetSyncPermission(SyncPermissionUI.EntryType type, bool enabled)
        {
            // The permissions are read once, changed for a single type and then written back
            // below.
            var permission = Settings.SyncSettings;

            // A type with no case leaves the permissions as they were, but they are still written
            // back.
            switch (type)
            {
                case SyncPermissionUI.EntryType.Timeframe:
                    permission.SetEnable(PermissionType.Timeframe, enabled);
                    break;
                case SyncPermissionUI.EntryType.Section:
                    permission.SetEnable(PermissionType.Section, enabled);
                    break;
                case SyncPermissionUI.EntryType.Questionairy:
                    permission.SetEnable(PermissionType.Questionairy, enabled);
                    break;
                case SyncPermissionUI.EntryType.Evaluation:
                    permission.SetEnable(PermissionType.Evaluation, enabled);
                    break;
                case SyncPermissionUI.EntryType.DailyEvaluation:
                    permission.SetEnable(PermissionType.DailyEvaluation, enabled);
                    break;
            }

            // Assigning back goes through the Settings.SyncSettings setter instead of relying on
            // the object read above being shared.
            Settings.SyncSettings = permission;
        }

        /// <summary>
        /// The sync runs in the background; with "Nur WLAN" on it waits for a Wi-Fi connection.
        /// </summary>
        private void SyncNow()
        {
            // The Wi-Fi check runs before anything starts, so a refused sync leaves LastBackup
            // untouched.
            if (Settings.OnlyWifiSync && !new DeviceService(this).IsWifiAvailable)
            {
                Toast.MakeText(this, "Keine WLAN Verbindung. Die Synchronisierung ist nur über WLAN erlaubt.", ToastLength.Long).Show();
                return;
            }

            new VersionedSync(this).SyncAll();
            // Stamped as local-time ticks as soon as SyncAll returns.
            Settings.LastBackup = DateTime.Now.Ticks;
            Toast.MakeText(this, "Die Synchronisierung wurde gestartet.", ToastLength.Short).Show();
        }

        /// <summary>
        /// Back from the sync permissions returns to the settings list.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_SyncPermissionSelection)
            {
                // Rebuilds the settings list and resets the flag and the title.
                InitContent();
                return;
            }

            base.OnBackPressed();
        }

        public static void Start(AppCompatActivity context)
        {
            var intent = new Intent(context, typeof(SettingsActivity));
            context.StartActivity(intent);
        }
    }
}
