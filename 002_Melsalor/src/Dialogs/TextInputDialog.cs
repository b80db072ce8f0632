/*
 * Single-line text prompt. Callers put extra context into AdditionalArguments before showing it.
 * OK builds an InputDialogEventArgs holding the typed text under "text" plus every additional
 * argument, raises OkButtonClicked if anyone listens, and dismisses; Cancel only dismisses.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace Melsalor.Dialogs
{
    public class InputDialogEventArgs : EventArgs
    {
        public readonly Dictionary<string, object> Arguments;
        public InputDialogEventArgs()
        {
            Arguments = new Dictionary<string, object>();
        }
    }

    public class TextInputDialog : Dialog
    {
        public const string DIALOG_INPUT_ARG = "text";
        public delegate void OnOkButtonClicked(InputDialogEventArgs args);
        public event OnOkButtonClicked OkButtonClicked;

        public readonly Dictionary<string, object> AdditionalArguments;

        /// <summary>
        /// Looked up on every access; this works only after SetContentView in OnCreate.
        /// </summary>
        protected Button OkButton
        {
            get
            {
                return FindViewById<Button>(Resource.Id.btnSave);
            }
        }

        protected Button CancelButton
        {
            get
            {
                return FindViewById<Button>(Resource.Id.btnCancel);
            }
        }

        protected EditText DialogInput
        {
            get
            {
                return FindViewById<EditText>(Resource.Id.DialogInput);
            }
        }

        public TextInputDialog(Context context) : base(context)
        {
            AdditionalArguments = new Dictionary<string, object>();
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TextInputDialog);

            OkButton.Click += (a, b) =>
            {
                if (OkButtonClicked != null)
                {
                    var arg = new InputDialogEventArgs();
                    // The text is read at click time, so it is what the field holds when OK is
                    // pressed.
                    arg.Arguments.Add(DIALOG_INPUT_ARG, DialogInput.Text);
                    foreach (var argument in AdditionalArguments)
                    {
                        // Dictionary.Add throws if an additional argument uses the key "text", so
                        // that key is reserved for the input.
                        arg.Arguments.Add(argument.Key, argument.Value);
                    }

                    OkButtonClicked(arg);
                }
                // The dialog closes whether or not anyone handled the event.
                Dismiss();
            };

            CancelButton.Click += (a, b) =>
            {
                Dismiss();
            };
        }
    }
}
