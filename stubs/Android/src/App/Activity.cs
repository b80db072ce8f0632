// Stand-in for Android.App.Activity: a screen on the device's activity stack. The device creates it from an
// Intent and runs its lifecycle (OnCreate, OnStart, OnResume; OnPause, OnStop, OnDestroy); its content view is
// built from the app's layout files.
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        string title;
        LayoutInflater layoutInflater;
        Window window;
        FragmentManager fragmentManager;
        bool decorated;

        // The screen that holds the content view, set by the device.
        internal Screen Screen;
        internal View Content;
        internal bool Finishing;
        internal bool Created;
        internal bool Resumed;
        internal bool Stopped;
        // Who started it for a result, and with which request code; what it returns.
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly HostedFragments Fragments;

        public Activity()
        {
            Fragments = new HostedFragments(this);
        }

        /// <summary>
        /// Ignores both arguments and only runs the default constructor, unlike Xamarin.Android,
        /// where this constructor binds the managed object to the existing Java instance named by
        /// the handle.
        /// </summary>
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        public Intent Intent { get; set; }
        public Application Application { get { return Device.Application; } }
        public LayoutInflater LayoutInflater { get { return layoutInflater ?? (layoutInflater = LayoutInflater.From(this)); } }
        public MenuInflater MenuInflater { get { return new MenuInflater(this); } }
        public Window Window { get { return window ?? (window = new Window(this)); } }
        public FragmentManager FragmentManager { get { return fragmentManager ?? (fragmentManager = new FragmentManager(Fragments)); } }

        // The title: set by the code, else the label of its [Activity].
        public string Title
        {
            get
            {
                if (title != null)
                    return title;
                ActivityAttribute activity = GetType().GetCustomAttribute<ActivityAttribute>();
                return activity != null && activity.Label != null ? Device.Text(activity.Label) : "";
            }
            set { title = value; }
        }

        public void SetTitle(int titleId)
        {
            Title = GetString(titleId);
        }

        /// <summary>
        /// Empty in this stub, and nothing checks that an override calls it; Android instead throws
        /// SuperNotCalledException when an override of OnCreate, OnStart, OnRestart, OnResume,
        /// OnPostResume, OnPause, OnStop or OnDestroy skips the base call. A test here can pass
        /// with an override that omits base, and the app then fails on a device.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual bool OnMenuOpened(int featureId, IMenu menu)
        {
            return true;
        }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            decorated = false;
            Content = view;
            Screen = new Screen(Device.ScreenWidth, Device.ScreenHeight);
            Screen.Show(view);
        }

        // A view laid over the content view, as Android adds it to the window's content frame.
        public void AddContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            if (Content == null)
            {
                SetContentView(view);
                return;
            }
            if (!decorated)
            {
                Android.Widget.FrameLayout frame = new Android.Widget.FrameLayout(this);
                frame.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                View content = Content;
                content.Parent = null;
                frame.AddView(content);
                SetContentView(frame);
                decorated = true;
            }
            ((ViewGroup)Content).AddView(view);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content == null ? null : Content.FindViewById<T>(id);
        }

        public View FindViewById(int id)
        {
            return FindViewById<View>(id);
        }

        public virtual void Finish()
        {
            if (Finishing)
                return;
            Finishing = true;
            Device.Finish(this);
        }

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
            ResultData = null;
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public override void StartActivity(Intent intent)
        {
            Device.StartActivity(this, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.StartActivity(this, intent, requestCode);
        }

        public void StartActivityForResult(Type activityType, int requestCode)
        {
            StartActivityForResult(new Intent(this, activityType), requestCode);
        }

        // The device has no animations.
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        // The lifecycle as the device runs it.
        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            Created = true;
        }

        internal void PerformStart()
        {
            OnStart();
            Fragments.DispatchActivityCreated();
        }

        internal void PerformRestart()
        {
            Stopped = false;
            OnRestart();
            OnStart();
        }

        internal void PerformResume()
        {
            OnResume();
            OnPostResume();
            Resumed = true;
        }

        internal void PerformPause()
        {
            Resumed = false;
            OnPause();
        }

        internal void PerformStop()
        {
            Stopped = true;
            OnStop();
        }

        internal void PerformDestroy()
        {
            OnDestroy();
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }
}
