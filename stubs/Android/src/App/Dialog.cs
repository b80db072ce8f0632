// Stand-in for Android.App.Dialog: a window above the screen. Shown, the device prints its title, its content view
// and its buttons, finds views in it first, and presses its buttons by the `dialog` command.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        bool created;
        LayoutInflater layoutInflater;
        Window window;

        internal Screen Screen;
        internal View Content;
        internal string DialogTitle;
        internal bool Cancelable = true;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Dialog(Context context, int themeResId) : this(context)
        {
        }

        public Context Context { get; private set; }
        public bool IsShowing { get; private set; }
        public LayoutInflater LayoutInflater { get { return layoutInflater ?? (layoutInflater = LayoutInflater.From(Context)); } }
        public Window Window { get { return window ?? (window = new Window(Context)); } }

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        Device Device { get { return Context.Device; } }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable)
                Cancel();
        }

        public void Create()
        {
            if (created)
                return;
            created = true;
            OnCreate(null);
        }

        public void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public void SetContentView(View view)
        {
            Content = view;
            Screen = new Screen(Device.ScreenWidth, Device.ScreenHeight);
            Screen.Show(view);
        }

        public void SetTitle(string title)
        {
            DialogTitle = title;
        }

        public void SetTitle(int titleId)
        {
            DialogTitle = Context.GetString(titleId);
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content == null ? null : Content.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return FindViewById<View>(id);
        }

        public virtual void Show()
        {
            Create();
            if (IsShowing)
                return;
            IsShowing = true;
            Device.ShowDialog(this);
            OnStart();
            if (ShowEvent != null)
                ShowEvent(this, EventArgs.Empty);
        }

        // Hidden, it is off the screen but not dismissed.
        public virtual void Hide()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Device.CloseDialog(this);
        }

        public virtual void Dismiss()
        {
            bool wasShowing = IsShowing;
            IsShowing = false;
            Device.CloseDialog(this);
            if (!wasShowing)
                return;
            OnStop();
            if (DismissEvent != null)
                DismissEvent(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (CancelEvent != null)
                CancelEvent(this, EventArgs.Empty);
            Dismiss();
        }

        // What the device prints of the dialog: title and text, then (by the device) its content view, then buttons.
        internal virtual void PrintText(TextWriter output, string indent)
        {
            if (!string.IsNullOrEmpty(DialogTitle))
                output.WriteLine(indent + "title \"" + DialogTitle + "\"");
        }

        internal virtual IList<string> Buttons { get { return new string[0]; } }

        // Presses the button with that text (or "positive", "negative", "neutral"), with a value
        // typed first where the dialog takes one. False when it has no such button.
        internal virtual bool Press(string button, string value)
        {
            return false;
        }
    }
}
