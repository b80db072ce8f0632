// Stand-in for Passcode.Google.PasscodeManager: the passcode screen, shown as a dialog over the activity that back
// does not close, with a message (id passcode_message) and a field for the digits (passcode_input). Once
// PasscodeLength digits are keyed in, PasscodeEntered is raised with them; WrongPasscode empties the field and says
// so, for another try; Dismiss closes the screen.
using System;
using System.Linq;
using Android.App;
using Android.Widget;

namespace Passcode.Google
{
    public class PasscodeManager
    {
        Dialog dialog;
        TextView message;
        EditText input;

        public int PasscodeLength { get; set; } = 4;

        public event EventHandler<PasscodeEnteredEventArgs> PasscodeEntered;

        // A screen that is still open gives way to the new one.
        public void Show(Activity activity)
        {
            Dismiss();
            dialog = new Dialog(activity);
            dialog.SetCancelable(false);
            LinearLayout content = new LinearLayout(activity) { Orientation = Orientation.Vertical };
            message = new TextView(activity) { Id = Resource.Id.passcode_message, Text = "Code eingeben" };
            input = new EditText(activity) { Id = Resource.Id.passcode_input };
            input.TextChanged += (sender, e) =>
            {
                string digits = new string((input.Text ?? "").Where(char.IsDigit).ToArray());
                if (digits.Length >= PasscodeLength && PasscodeEntered != null)
                    PasscodeEntered(this, new PasscodeEnteredEventArgs(digits.Substring(0, PasscodeLength)));
            };
            content.AddView(message);
            content.AddView(input);
            dialog.SetContentView(content);
            dialog.Show();
        }

        public void Dismiss()
        {
            if (dialog == null)
                return;
            dialog.Dismiss();
            dialog = null;
        }

        public void WrongPasscode()
        {
            if (dialog == null)
                return;
            message.Text = "Falscher Code";
            input.Text = "";
        }
    }
}
