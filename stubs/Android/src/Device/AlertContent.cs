// Not an Android type: what an alert dialog holds (title, message, buttons, a custom view), filled by
// the builder of Android.App.AlertDialog, printed and pressed by the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android
{
    internal class AlertContent
    {
        internal class Button
        {
            internal int Which;
            internal string Text;
            internal EventHandler<DialogClickEventArgs> Handler;
        }

        internal string Title;
        internal string Message;
        internal bool Cancelable = true;
        internal View View;
        internal readonly List<Button> ButtonList = new List<Button>();

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            ButtonList.RemoveAll(button => button.Which == which);
            ButtonList.Add(new Button { Which = which, Text = text, Handler = handler });
        }

        // The dialog made from it: title, cancelable and custom view go to the Dialog itself.
        internal void Apply(Dialog dialog)
        {
            dialog.DialogTitle = Title;
            dialog.Cancelable = Cancelable;
            if (View != null)
                dialog.SetContentView(View);
        }

        internal void Print(TextWriter output, string indent)
        {
            if (Message != null)
                output.WriteLine(indent + "message \"" + Message + "\"");
        }

        internal IList<string> Buttons
        {
            get { return ButtonList.OrderBy(button => button.Which).Select(button => button.Text).ToList(); }
        }

        internal bool Press(Dialog dialog, string name)
        {
            Button pressed = ButtonList.FirstOrDefault(button => string.Equals(button.Text, name, StringComparison.OrdinalIgnoreCase))
                ?? ButtonList.FirstOrDefault(button => string.Equals(WhichName(button.Which), name, StringComparison.OrdinalIgnoreCase));
            if (pressed == null)
                return false;
            if (pressed.Handler != null)
                pressed.Handler(dialog, new DialogClickEventArgs(pressed.Which));
            dialog.Dismiss();
            return true;
        }

        static string WhichName(int which)
        {
            return which == DialogInterface.ButtonPositive ? "positive" : which == DialogInterface.ButtonNegative ? "negative" : "neutral";
        }
    }
}
