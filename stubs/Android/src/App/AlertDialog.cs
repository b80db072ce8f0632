// Stand-in for Android.App.AlertDialog and its Builder: a title, a message, a custom view and up to
// three buttons; a pressed button runs its handler and closes the dialog.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        internal readonly AlertContent Alert;

        protected AlertDialog(Context context) : this(context, new AlertContent())
        {
        }

        internal AlertDialog(Context context, AlertContent alert) : base(context)
        {
            Alert = alert;
            alert.Apply(this);
        }

        public void SetMessage(string message)
        {
            Alert.Message = message;
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Alert.SetButton(whichButton, text, handler);
        }

        internal override void PrintText(TextWriter output, string indent)
        {
            base.PrintText(output, indent);
            Alert.Print(output, indent);
        }

        internal override IList<string> Buttons { get { return Alert.Buttons; } }

        internal override bool Press(string button, string value)
        {
            return Alert.Press(this, button);
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly AlertContent alert = new AlertContent();

            public Builder(Context context)
            {
                this.context = context;
            }

            /// <summary>
            /// The theme resource id is ignored here, whereas Android styles the dialog with that
            /// theme.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Context Context { get { return context; } }

            public Builder SetTitle(string title) { alert.Title = title; return this; }
            public Builder SetTitle(int titleId) { alert.Title = context.GetString(titleId); return this; }
            public Builder SetMessage(string message) { alert.Message = message; return this; }
            public Builder SetMessage(int messageId) { alert.Message = context.GetString(messageId); return this; }
            public Builder SetCancelable(bool cancelable) { alert.Cancelable = cancelable; return this; }
            public Builder SetView(View view) { alert.View = view; return this; }
            public Builder SetView(int layoutResId) { alert.View = LayoutInflater.From(context).Inflate(layoutResId, null); return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { alert.SetButton(DialogInterface.ButtonPositive, text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetPositiveButton(context.GetString(textId), handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { alert.SetButton(DialogInterface.ButtonNegative, text, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNegativeButton(context.GetString(textId), handler); }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { alert.SetButton(DialogInterface.ButtonNeutral, text, handler); return this; }
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) { return SetNeutralButton(context.GetString(textId), handler); }

            public AlertDialog Create()
            {
                return new AlertDialog(context, alert);
            }

            public AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
