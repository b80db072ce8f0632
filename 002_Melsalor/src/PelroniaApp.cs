using System;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

using Melsalor.Activities;
using Melsalor.Extensions;
using Melsalor.Services;

namespace Melsalor
{
    [Application]
    public class PelroniaApp : Application
    {
        protected PinComponentService PinComponentService;

        protected PelroniaApp(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            CheckPinReset();
        }

        public bool IsPinResetForced()
        {
            DeviceService device = new DeviceService(this);
            Settings settings = new Settings(this);

            if (!device.IsInternetAvailable)
                return false;

            if (settings.UserId == 0)
                return false;

            try
            {
                System.Net.WebClient client = new System.Net.WebClient();

                string response =
                    client.DownloadString($"https://coaching.example/Client/CanResetPin/{settings.UserId}");
                return response == "true";
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void CheckPinReset()
        {
            Settings settings = new Settings(this);

            ActionProcessor action = new ActionProcessor(this);
            action.WithAction(IsPinResetForced);

            action.Finish += (bool isForced) =>
            {
                if (isForced)
                {
                    settings.PIN = string.Empty;

                    System.Net.WebClient client = new System.Net.WebClient();
                    client.DownloadString($"https://coaching.example/Client/SetPinForceReset/?id={settings.UserId}&force=false");

                    action.SendToastThreadSafe("Ihre PIN wurde von einem Coach zurückgesetzt", Android.Widget.ToastLength.Short);
                }
            };

            //
            // Run action processor
            //

            action.Run();
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
        }

        public Type[] GetInvalidTypesForPin()
        {
            return new Type[]
            {
                typeof(Start)
            };
        }

        public bool IsValidTypeForPin(Type type)
        {
            return !GetInvalidTypesForPin().Contains(type);
        }

        private bool CanStartPinComponent()
        {
            if (!IsValidTypeForPin(this.GetType()))
                return false;

            if (PinComponentService.IsPermitted)
                return false;

            return true;
        }

        /// <summary>
        /// Start the PINActivity unless it is already running.
        /// </summary>
        /// <param name="activity">The active activity to show the PinActivity on.</param>
        public void StartPinComponent(Activity activity, bool force = false)
        {
            if (PINActivity.Running)
                return;

            if (force || CanStartPinComponent())
                PINActivity.Start(activity);
        }
    }
}
