/*
 * Base class for activities. OnCreate sets up analytics, certificate checking, the database
 * context and the service layer held in the static Core, then runs the backup check, the hardware
 * report, the pin screen, the boot receiver, alarms and notifications. Core.Context and
 * Core.Service are static, so the first activity to reach InitContext and InitService builds them
 * and later activities reuse them. The steps depend on their order: the service needs the context,
 * the backup and hardware report need the service, and the hardware report also uses the token
 * from InitAuthToken. The public Init methods and ShowGuides look up views, so they work only once
 * a layout is set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Melsalor.ActionBarSupport;
using Melsalor.BroadcastReceivers;
using Melsalor.Help;
using Melsalor.Services;
using Ixvirio.Auth;
using Ixvirio.Persistence.Calendar;
using Ixvirio.Persistence.Sqlite;
using Ixvirio.Service;
using Ixvirio.Source.Android.Source.Model;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using SharpShowcaseView;
using SharpShowcaseView.Targets;

namespace Melsalor
{
    public class BaseActivity : AppCompatActivity
    {
        protected AuthService _AuthService = new AuthService();
        private Settings _Settings;
        /// <summary>
        /// Static, so one 30-minute limit on hardware reports holds across all activity instances
        /// in the process, not one limit per activity.
        /// </summary>
        private static DateTime? _HardwareStatsLastSent;

        protected BootBroadcastReceiver _bootReceiver;

        
        /// <summary>
        /// Builds a new configuration object on every read, and each one points at the same
        /// CalendarLog.xml in the app's files directory.
        /// </summary>
        public XmlConfiguration CalendarConfiguration { get { return new XmlConfiguration($"{ApplicationContext.FilesDir.AbsolutePath}/CalendarLog.xml"); } }
        /// <summary>
        /// Built lazily on first use and kept for the activity's lifetime, so the null checks on
        /// Settings in OnCreate always pass.
        /// </summary>
        public Settings Settings { get { return _Settings ?? (_Settings = new Settings(this)); } }
        protected ActionBarSupport.Navigation Navigation;
        /// <summary>
        /// A subclass can set this before calling base.OnCreate to skip the pin screen for one
        /// creation; OnCreate resets it to false at its end.
        /// </summary>
        protected bool suppressPinView = false;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Melsalor.Services.AppCenterInitializer.Initialize();
            Melsalor.Activities.FeedbackFormActivity.SendPending(this);

            // Removing first keeps this instance from adding its handler twice if OnCreate runs
            // again; handlers of other activity instances are different delegates and stay
            // subscribed.
            ServicePointManager.ServerCertificateValidationCallback -= RemoteCertificateValidationCallback;
            ServicePointManager.ServerCertificateValidationCallback += RemoteCertificateValidationCallback;

            // The order matters: InitService returns early until InitContext has built the context
            // and run its updates, and CheckBackup returns early while Core.Service is null.
            InitContext();
            InitService();
            CheckBackup();

            // With user id -1 neither the context nor the service is built, and no pin is asked
            // for either.
            if (!suppressPinView && Settings != null && Settings.UserId != -1)
            {
                ((PelroniaApp)Application).StartPinComponent(this);
            }

            // Runs before the hardware check because that check sends the token this step may
            // create.
            InitAuthToken();
            if (Settings?.AuthToken != null)
            {
                CheckSendHardwareStats();
            }
            if (Settings != null && !Settings.IsInitTimestampSet())
                Settings.InitializeTimestamp();

            _bootReceiver = new BootBroadcastReceiver();
            RegisterReceiver(_bootReceiver, new IntentFilter(Intent.ActionBootCompleted));
            
            Melsalor.BroadcastReceivers.AlarmReceiver.Initialize(this);

            // Only the first activity to get here sets the notification repository, and its
            // starting id comes from Settings at that moment.
            if (!Melsalor.Notification.NotificationHandler.IsInitialized())
            {
                Melsalor.Notification.NotificationHandler.SetRepository(new Melsalor.Notification.Persistence.Json.Repository(
                    $"{ApplicationContext.FilesDir.AbsolutePath}/notificationData.json", Settings.NextNotificationId));
            }
            suppressPinView = false;
        }

        /// <summary>
        /// Accepts a server certificate only when the platform's own checks found no chain, name or
        /// availability error; any other SslPolicyErrors value rejects the connection.
        /// </summary>
        private bool RemoteCertificateValidationCallback(
                        object sender,
                        X509Certificate certificate,
                        X509Chain chain,
                        SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            string eventName = "AndroidEnvironment_UnhandledExceptionRaiser";
            // Each value may be null when the exception or its inner exception is absent, which
            // the null-conditional chains allow.
            Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>()
            {
                { "Stacktrace", e?.Exception?.StackTrace },
                { "InnerStacktrace", e?.Exception?.InnerException?.StackTrace },
                { "Source", e?.Exception?.Source },
                { "InnerSource", e?.Exception?.InnerException?.Source },
                { "UserId", Settings?.UserId.ToString() }
            };
            
            Analytics.TrackEvent(eventName, data);
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            string eventName = "TaskScheduler_UnobservedTaskException";
            Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>()
            {
                { "Stacktrace", e?.Exception?.StackTrace },
                { "InnerStacktrace", e?.Exception?.InnerException?.StackTrace },
                { "Source", e?.Exception?.Source },
                { "InnerSource", e?.Exception?.InnerException?.Source },
                { "UserId", Settings?.UserId.ToString() }
            };
            Analytics.TrackEvent(eventName, data);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // The cast throws if the object is not an Exception; the catch then reports that
                // failure to Crashes instead of the original event.
                Exception ex = (Exception)e?.ExceptionObject;
                string eventName = "AndroidEnvironment_UnhandledExceptionRaiser";
                Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Stacktrace", ex?.StackTrace },
                    { "InnerStacktrace", ex?.InnerException?.StackTrace },
                    { "Source", ex?.Source },
                    { "InnerSource", ex?.InnerException?.Source },
                    { "UserId", Settings?.UserId.ToString() }
                };
                Analytics.TrackEvent(eventName, data);
            }
            catch(Exception error)
            {
                Crashes.TrackError(error);
            }
        }

        private void CheckSendHardwareStats()
        {
            // Returns when there is no service, because the report goes through
            // Core.Service.SyncService.
            if (Core.Service == null || Settings.AuthToken == string.Empty)
                return;

            // If the last report went out at minute 0, a call at minute 20 compares against minute
            // -10 and returns; a call at minute 31 compares against minute 1 and sends again.
            if (_HardwareStatsLastSent != null && _HardwareStatsLastSent >= DateTime.Now.AddMinutes(-30))
                return;

            DeviceService device = new DeviceService(this);

            if (!device.IsInternetAvailable)
                return;

            // Stamped before the thread starts, so a send that fails inside the thread still
            // counts for the next 30 minutes.
            _HardwareStatsLastSent = DateTime.Now;

            // The send runs on its own thread so that OnCreate doesn't wait on the network; the
            // lambda reads Settings and device from this activity when it runs.
            Thread stats = new Thread(() =>
            {
                HardwareStats hardwareStats = new Ixvirio.Source.Android.Source.Model.HardwareStats();
                hardwareStats.UserId = Settings.UserId;
                hardwareStats.AndroidVersion = device.Product;
                hardwareStats.DeviceName = device.Name;

                Core.Service.SyncService.SetAuthToken(Settings.AuthToken);
                Core.Service.SyncService.SendHardwareStats(hardwareStats);
            });

            stats.Start();
        }

        private void CheckBackup()
        {
            if (Core.Service == null)
                return;

            if (!Settings.AutoSyncEnabled)
                return;

            long lastBackup = Settings.LastBackup;
            // Cutoff six hours back: a backup from seven hours ago is older than the cutoff and
            // triggers SyncAll, while one from five hours ago does not.
            long currentTimeStamp = DateTime.Now.AddHours(-6).Ticks;

            // An unset LastBackup is only stamped with the current time, so the first sync happens
            // at the first OnCreate more than six hours later.
            if (lastBackup == DateTime.MinValue.Ticks)
            {
                Settings.LastBackup = DateTime.Now.Ticks;
                return;
            }

            if (lastBackup >= currentTimeStamp)
                return;

            var sync = new VersionedSync(this);
            // Runs inline in OnCreate. LastBackup is stamped only after SyncAll returns, so an
            // exception from it keeps the old stamp and the next OnCreate tries again.
            sync.SyncAll();
            Settings.LastBackup = DateTime.Now.Ticks;
        }

        #region Initialize

        protected void InitContext()
        {
            // Returns when another activity has already built the shared context.
            if (Core.Context != null)
                return;

            if (Settings.UserId > -1)
            {
                string databasePath = GetDatabasePath("Melsalor.db3").AbsolutePath;
                Core.Context = new Ixvirio.Persistence.Sqlite.Context(new Ixvirio.Persistence.Sqlite.Sqlite3Connection(databasePath, Settings.UserId), CalendarProvider.GetInstance(CalendarConfiguration));
                // Creates or updates the tables; InitService waits for this.
                Core.Context.Updates.RunUpdates();
            }
        }

        protected void InitAuthToken()
        {
            DeviceService device = new DeviceService(this);

            // Without internet no token is made, and the hardware check that follows uses whatever
            // token Settings already holds.
            if (!device.IsInternetAvailable)
                return;

            // A token is made when the auth service has none for this user or Settings holds none;
            // the new one is stored in Settings for later requests.
            if (!_AuthService.HasAuthToken(Settings.UserId) || string.IsNullOrEmpty(Settings.AuthToken))
            {
                Settings.AuthToken = _AuthService.CreateAuthToken(Settings.UserId);
            }
        }

        protected void InitService()
        {
            // Each guard leaves Core.Service as it is: already built, no user, or the context's
            // updates not run yet.
            if (Core.Service != null)
                return;

            if (Settings.UserId < 0)
                return;

            if (!Core.Context.Updates.UpdatesRan)
                return;

            Core.Service = new Ixvirio.Service.Service(Core.Context, new Notification.Gateway(this));
            // Uses the same database and calendar log paths that InitContext and
            // CalendarConfiguration use.
            Core.Service.BackupService.DatabasePath = GetDatabasePath("Melsalor.db3").AbsolutePath;
            Core.Service.BackupService.CalendarPath = $"{ApplicationContext.FilesDir.AbsolutePath}/CalendarLog.xml";
            Core.Service.BackupService.NotificationPath = $"{ApplicationContext.FilesDir.AbsolutePath}/Notifications.xml";

            Core.Context.Timeframe.SetNotificationProvider(Core.Service.NotificationService);
            // A later date of a series is copied when it is first shown, and is reminded of like a saved timeframe.
            Core.Context.Timeframe.OnItemOfRepetitionAdded += (sender, args) => Core.Service.NotificationService.Add(args.Timeframe);
            Core.Context.Timeframe.SetDailyTime(Settings.DailyEvaluationTime);
            Core.Context.Timeframe.SetWeeklyTime(Settings.QuestionaryTime);
            Notification.NotificationService.Run(this);
            // DefaultTimeframeReminder is taken as minutes: a value of 15 gives a TimeSpan of
            // 0:15:00.
            Notification.Procedures.AfterCare.TimeframeBeginRoutine.ReminderTime = new TimeSpan(0, Settings.DefaultTimeframeReminder, 0);
            CustomCalendar.Drawing.Configuration.DefaultLengthTimeframe = Settings.DefaultTimeframeDuration;
        }

        public void InitFrame()
        {
            Helper.InitToolBar(this, Resource.Id.drawer_toolbar);
            Helper.InitDrawerToggle(this, Resource.Id.drawer_toolbar, Resource.Id.drawer_layout);

            // Each Navigation subscribes to the menu, so a second one would start every entry twice.
            if (Navigation != null)
                return;

            Navigation = new Melsalor.ActionBarSupport.Navigation(this, Resource.Id.drawer_layout, Resource.Id.nvView);
            Navigation.MenuOpened += NavigationOnMenuOpened;
        }

        /// <summary>
        /// Called when the Navigation raises MenuOpened; subclasses override it to react.
        /// </summary>
        protected virtual void NavigationOnMenuOpened()
        {
            // do nothing
        }

        public override bool OnMenuOpened(int featureId, global::Android.Views.IMenu menu)
        {
            // do nothing
            return base.OnMenuOpened(featureId, menu);
        }

        public void InitActionButton(int drawableResourceId, bool visible = true)
        {
            var fab = FindViewById<Android.Support.Design.Widget.FloatingActionButton>(Resource.Id.fab);

            // Returns quietly when the current layout has no fab view.
            if (fab == null)
                return;

            // With visible true only the image is set and Visibility is left as it is; with false
            // the button is set to Gone, so it takes no layout space.
            if (visible)
            {
                fab.SetImageResource(drawableResourceId);
            }
            else
            {
                fab.Visibility = Android.Views.ViewStates.Gone;
            }
            // Raised above its sibling views so that it draws on top of the content.
            fab.BringToFront();
        }

        public void SetToolbarColor(string rgbColor)
        {

            if (string.IsNullOrEmpty(rgbColor))
                return;

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.drawer_toolbar);
            // ParseColor takes forms such as "#RRGGBB" or "#AARRGGBB" and throws on text it can't
            // parse.
            toolbar.SetBackgroundColor(Android.Graphics.Color.ParseColor(rgbColor));
        }

        /// <summary>
        /// Shows the hints in turn, each over the view of the same place in targetIds, as TemplateActivity shows its
        /// tour: each one's button opens the next, and all are marked as shown when the last is closed. Nothing
        /// shows when the first is marked as shown.
        /// </summary>
        protected void ShowGuides(Guidance[] guides, int[] targetIds, int index = 0)
        {
            // Only the first guide's shown state is checked, so a tour counts as seen or unseen as
            // a whole; recursive calls pass an index above 0 and skip the check.
            if (index == 0 && Settings.GuidanceState.IsGuideAlreadyUsed(guides[0]))
                return;

            var scv = ShowcaseView.InsertShowcaseView(new ViewTarget(FindViewById(targetIds[index])), this);
            scv.SetText("Hinweis", Settings.GuidanceState.GetText(guides[index]));
            // The click handler closes over index, so each hint's button knows which hint comes
            // next.
            scv.OverrideButtonClick((s, e) =>
            {
                scv.Hide();

                if (index + 1 < guides.Length)
                {
                    ShowGuides(guides, targetIds, index + 1);
                    return;
                }

                // Marks are written only after the last hint closes, so leaving midway keeps the
                // first hint unmarked and the whole tour shows again next time.
                foreach (var guide in guides)
                    Settings.SetGuidanceShown(guide);
            });
        }

        #endregion
    }

}
