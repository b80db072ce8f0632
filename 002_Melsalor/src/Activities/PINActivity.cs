using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Melsalor.Services;

namespace Melsalor.Activities
{
    /// <summary>
    /// The PIN lock over the app's screens. Without a stored PIN the first 4-digit code entered
    /// becomes the PIN; with one, only that PIN closes the lock, and back does not.
    /// </summary>
    [Activity(Label = "PIN", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan, Icon = "@drawable/Icon")]
    public class PINActivity : AppCompatActivity
    {
        /// <summary>
        /// One service for the process: its passcode handlers are attached once, to the first
        /// instance, and run the callbacks of every instance.
        /// </summary>
        private static PinComponentService _PinComponentService;

        /// <summary>
        /// True from Start until a valid code closes the lock.
        /// </summary>
        public static bool Running { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PINActivity);

            Running = true;

            var settings = new Settings(this);
            FindViewById<TextView>(Resource.Id.txtPinInfo).Text = settings.HasPIN
                ? "Bitte geben Sie Ihre PIN ein."
                : "Bitte legen Sie eine vierstellige PIN fest. Sie wird ab jetzt beim Öffnen der App abgefragt.";

            if (_PinComponentService == null)
                _PinComponentService = new PinComponentService(ApplicationContext);

            _PinComponentService.ValidatePin(this, permitted =>
            {
                if (!permitted)
                    return false;

                Running = false;
                Finish();
                return true;
            });
        }

        /// <summary>
        /// Back leaves the lock in place.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        public static void Start(Activity activity)
        {
            Running = true;
            activity.StartActivity(typeof(PINActivity));
        }
    }
}
