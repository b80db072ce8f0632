/*
 * On startup, the application points the web-service clients at the URLs stored in Settings. It
 * then asks the coaching server whether a coach has forced a PIN reset for the current user. If
 * so, it clears the stored PIN, tries to clear the server-side flag and shows a toast. It also
 * decides whether the PIN screen may be placed over an activity: not over excluded activity types,
 * not while PinComponentService reports IsPermitted, and not while a PINActivity is already
 * running.
 */
using System;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

using Melsalor.Activities;
using Melsalor.Services;

namespace Melsalor
{
    [Application]
    public class PelroniaApp : Application
    {
        /// <summary>
        /// Read by CanStartPinComponent; while IsPermitted is true, no PIN screen is started unless
        /// forced.
        /// </summary>
        protected PinComponentService PinComponentService;

        protected PelroniaApp(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // The addresses are set before anything else so that clients created later use the
            // configured servers.
            ApplyServerAddresses();
            CheckPinReset();
        }

        public bool IsPinResetForced()
        {
            DeviceService device = new DeviceService(this);
            Settings settings = new Settings(this);

            // Being offline or having no user (UserId 0) means no reset, so the stored PIN is
            // kept.
            if (!device.IsInternetAvailable)
                return false;

            if (settings.UserId == 0)
                return false;

            try
            {
                System.Net.WebClient client = new System.Net.WebClient();

                string response =
                    client.DownloadString($"{settings.CoachingUrl}/Client/CanResetPin/{settings.UserId}");
                // Only the exact body "true" counts; "True" or a quoted "\"true\"" yields false.
                return response == "true";
            }
            catch (Exception)
            {
                // Any network or server failure is treated as no forced reset.
                return false;
            }
        }

        public void CheckPinReset()
        {
            Settings settings = new Settings(this);

            ActionProcessor action = new ActionProcessor(this);
            // Finish receives a bool, which matches the result of IsPinResetForced.
            action.WithAction(IsPinResetForced);

            action.Finish += (bool isForced) =>
            {
                if (isForced)
                {
                    // The PIN is cleared before the server call, so it stays cleared even if that
                    // call fails.
                    settings.PIN = string.Empty;

                    try
                    {
                        System.Net.WebClient client = new System.Net.WebClient();
                        // Sending force=false clears the server flag, so later starts do not reset
                        // the PIN again.
                        client.DownloadString($"{settings.CoachingUrl}/Client/SetPinForceReset/?id={settings.UserId}&force=false");
                    }
                    catch (System.Net.WebException)
                    {
                        // The flag stays set on the server, so the next start clears the PIN again.
                    }

                    action.SendToastThreadSafe("Ihre PIN wurde von einem Coach zurückgesetzt", Android.Widget.ToastLength.Short);
                }
            };

            //
            // Run action processor
            //

            action.Run();
        }

        /// <summary>
        /// Points the web-service clients at the server addresses from the settings.
        /// </summary>
        private void ApplyServerAddresses()
        {
            Settings settings = new Settings(this);

            Ixvirio.Source.Android.SyncWS.SyncService.DefaultUrl = settings.SyncServiceUrl;
            Ixvirio.Source.Android.RestoreWS.RestoreService.DefaultUrl = settings.RestoreServiceUrl;
            Ixvirio.Source.Android.VersionedSyncWS.VersionedSyncService.DefaultUrl = settings.VersionedSyncServiceUrl;
            Ixvirio.Auth.AuthService.DefaultUrl = $"{settings.CoachingUrl}/Client";
            Feedback.FeedbackGateway.FeedbackApi = settings.FeedbackUrl;
            AudioStreamingProvider.AUDIO_PROVIDER_URL = settings.AudioProviderUrl;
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
            // This is an exact type match, so subclasses of Start are not excluded.
            return !GetInvalidTypesForPin().Contains(type);
        }

        private bool CanStartPinComponent(Activity activity)
        {
            if (!IsValidTypeForPin(activity.GetType()))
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
            // This check comes before force, so even a forced call never opens a second PIN
            // screen.
            if (PINActivity.Running)
                return;

            if (force || CanStartPinComponent(activity))
                PINActivity.Start(activity);
        }
    }
}
