/*
 * Guards actions behind a four-digit PIN with one shared PasscodeManager. Both handlers receive
 * every entered code. When a PIN is stored, OnPasscodeEntered checks the code, sets IsPermitted,
 * and then dismisses the dialog or signals a wrong entry. When no PIN is stored,
 * OnNewPasscodeEntered saves the code as the new PIN. Callbacks queued by ValidatePin are called
 * with IsPermitted after each entry.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Passcode.Google;

namespace Melsalor.Services
{
    public class PinComponentService
    {
        /// <summary>
        /// Static and shared by all instances. It stays true after a correct entry until a wrong
        /// one sets it false.
        /// </summary>
        public static bool IsPermitted { get; set; }

        /// <summary>
        /// Static, so every instance shares one manager. Its handlers are attached only once, when
        /// the first instance is created, and they use that instance's Settings and the shared
        /// AdditionalActions.
        /// </summary>
        protected static PasscodeManager PasscodeManager;
        protected readonly Settings Settings;

        protected static readonly List<Func<bool, bool>> AdditionalActions = new List<Func<bool, bool>>();

        public PinComponentService(Context context)
        {
            Settings = new Settings(context);
            if (PasscodeManager == null)
            {
                PasscodeManager = new PasscodeManager();
                PasscodeManager.PasscodeLength = 4;
                PasscodeManager.PasscodeEntered -= OnPasscodeEntered;
                PasscodeManager.PasscodeEntered += OnPasscodeEntered;
                PasscodeManager.PasscodeEntered -= OnNewPasscodeEntered;
                PasscodeManager.PasscodeEntered += OnNewPasscodeEntered;
            }
        }

        public void ValidatePin(Activity invokingActivity, Func<bool,bool> additionalAction=null)
        {
            if (additionalAction != null)
                AdditionalActions.Add(additionalAction);

            PasscodeManager.Show(invokingActivity);
        }

        private void OnPasscodeEntered(object sender, PasscodeEnteredEventArgs e)
        {
            if (!Settings.HasPIN)
            {
                return;
            }

            if (IsPinValid(e.GetPasscodeAsString()))
            {
                IsPermitted = true;
                PasscodeManager.Dismiss();
            }
            else
            {
                IsPermitted = false;
                PasscodeManager.WrongPasscode();
            }

            // Callbacks that return false stay queued and run again on the next entry. A callback
            // that returns its argument is removed after a correct PIN but kept after a wrong one.
            AdditionalActions.RemoveAll(x => x(IsPermitted));
        }

        private bool IsPinValid(string pin)
        {
            // A plain string comparison with the stored PIN.
            return pin == Settings.PIN;
        }

        private void OnNewPasscodeEntered(object sender, PasscodeEnteredEventArgs e)
        {
            if (Settings.HasPIN)
            {
                return;
            }

            // The first code entered while no PIN exists becomes the PIN, and it also grants
            // permission right away.
            Settings.PIN = e.GetPasscodeAsString();
            IsPermitted = true;
            PasscodeManager.Dismiss();

            AdditionalActions.RemoveAll(x => x(IsPermitted));
        }
    }
}
