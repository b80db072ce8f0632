using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melsalor.Default;
using Melsalor.Services;

namespace Melsalor.Activities
{
    /// <summary>
    /// The launcher. A new user logs in with the code the coach gives, which is the user id: the
    /// database is created and updated, the default life areas are added and today's to-do list
    /// opens. A known user goes straight to the to-do list.
    /// </summary>
    [Activity(Label = "Melsalor", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, Icon = "@drawable/Icon")]
    public class Start : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Settings.UserId != -1)
            {
                OpenTodo();
                return;
            }

            SetContentView(Resource.Layout.Start);

            FindViewById<Button>(Resource.Id.btnLogin).Click += Login_Click;
        }

        private void Login_Click(object sender, EventArgs e)
        {
            var code = FindViewById<EditText>(Resource.Id.txtLoginCode).Text?.Trim();
            int userId;

            if (!int.TryParse(code, out userId) || userId < 0)
            {
                Toast.MakeText(this, "Der Anmeldecode besteht nur aus Ziffern. Bitte geben Sie den Code ein, den Sie von Ihrem Coach erhalten haben.", ToastLength.Long).Show();
                return;
            }

            Settings.LoginCode = code;
            Settings.UserId = userId;

            // Creates the database and runs its updates, then the services that wait for them.
            InitContext();
            InitService();
            DefaultSections.CreateDefaultSections(Core.Context.Section);
            RestoreFromPlatform();

            // The code has just been entered, so the PIN is first asked for at the next start.
            PinComponentService.IsPermitted = true;

            OpenTodo();
        }

        /// <summary>
        /// The data the platform keeps for the code (a phone that synced before) replaces the tables it has rows
        /// for; without a connection the user starts afresh.
        /// </summary>
        private void RestoreFromPlatform()
        {
            var sync = new VersionedSync(this);
            if (!sync.IsCoachingPlattformAvailable)
                return;

            try
            {
                sync.Restore();
                TimeframeNotificationInitializer.SetDefault();
            }
            catch (Exception)
            {
                Toast.MakeText(this, "Ihre Daten konnten nicht vom Server geladen werden.", ToastLength.Long).Show();
            }
        }

        private void OpenTodo()
        {
            Todo.Start(this, DateTime.Now);
            Finish();
        }
    }
}
