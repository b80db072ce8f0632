// Stand-in for Passcode.Google.PasscodeEnteredEventArgs: the code that was keyed in.
using System;

namespace Passcode.Google
{
    public class PasscodeEnteredEventArgs : EventArgs
    {
        readonly string passcode;

        internal PasscodeEnteredEventArgs(string passcode)
        {
            this.passcode = passcode;
        }

        public string GetPasscodeAsString()
        {
            return passcode;
        }
    }
}
