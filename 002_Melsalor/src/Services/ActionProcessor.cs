/*
 * Runs a bool-returning action on a new background thread, optionally behind a modal spinner
 * dialog, and reports the result through Finish on the UI thread. It is set up fluently.
 * WithUiInteraction must come before WithMessage, because WithMessage calls the dialog that
 * WithUiInteraction creates. WithAction must come before Run, or Run throws
 * InvalidOperationException.
 */
using System;
using System.Threading;
using Android.App;
using Android.Widget;

namespace Melsalor.Services
{
    public class ActionProcessor
    {
        /// <summary>
        /// The argument is true only when the action returned true without throwing.
        /// </summary>
        public delegate void OnFinish(bool actionSuccessfullyExecuted);

        public event OnFinish Finish;

        private readonly Android.Content.Context _context;

        /// <summary>
        /// Stays null unless WithUiInteraction was called, and Run reaches it only through ?. so it
        /// can run without any dialog.
        /// </summary>
        private ProgressDialog _progressDialog;

        private Func<bool> _action;

        public ActionProcessor(Android.Content.Context context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            _context = context;
        }

        public ActionProcessor WithUiInteraction()
        {
            _progressDialog = new ProgressDialog(_context);
            _progressDialog.SetCancelable(false);
            _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progressDialog.Progress = 0;
            _progressDialog.Max = 100;
            return this;
        }

        public ActionProcessor WithMessage(string message)
        {
            _progressDialog.SetMessage(message);
            return this;
        }

        public ActionProcessor WithAction(Func<bool> action)
        {
            _action = action;
            return this;
        }

        public void Run()
        {
            if (_action == null)
            {
                throw new InvalidOperationException("You must provide an action!");
            }

            // The dialog is shown on the calling thread before the worker starts, so Run is
            // expected to be called from the UI thread when a dialog is used.
            _progressDialog?.Show();

            new Thread(() =>
            {
                bool result;
                try
                {
                    result = _action();
                }
                catch (Exception)
                {
                    // An exception thrown by the action counts as not executed.
                    result = false;
                }
                // Finish is raised on the UI thread so its handlers can touch views.
                Application.SynchronizationContext.Post(_ =>
                {
                    Finish?.Invoke(result);
                    // The dialog is hidden only after the Finish handlers have run.
                    _progressDialog?.Hide();
                }, null);
            }).Start();
        }

        /// <summary>
        /// Posts to the UI thread so a toast can be requested from a background thread, such as
        /// inside an action.
        /// </summary>
        public void SendToastThreadSafe(string message, ToastLength length = ToastLength.Short)
        {
            Application.SynchronizationContext.Post(_ =>
            {
                Toast.MakeText(_context, message, length).Show();
            }, null);
        }
    }
}
