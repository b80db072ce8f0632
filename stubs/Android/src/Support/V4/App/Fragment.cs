// Stand-in for Android.Support.V4.App.Fragment: a part of a screen with its own view, hosted by an activity.
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object, IHostedFragment
    {
        public Fragment()
        {
        }

        public FragmentActivity Activity { get; private set; }
        public Context Context { get { return Activity; } }
        public View View { get; private set; }
        public int Id { get; private set; }
        public string Tag { get; private set; }
        public Bundle Arguments { get; set; }
        public bool IsAdded { get { return Activity != null; } }
        public bool IsResumed { get; private set; }
        /// <summary>
        /// Unattached, this throws NullReferenceException; Android's throws IllegalStateException.
        /// </summary>
        public Resources Resources { get { return Activity.Resources; } }
        public FragmentManager FragmentManager { get { return Activity == null ? null : Activity.SupportFragmentManager; } }

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            Activity.StartActivity(intent);
        }

        int IHostedFragment.FragmentId { get { return Id; } set { Id = value; } }
        string IHostedFragment.FragmentTag { get { return Tag; } set { Tag = value; } }
        View IHostedFragment.FragmentView { get { return View; } }

        View IHostedFragment.CreateView(Android.App.Activity activity, ViewGroup container)
        {
            Activity = (FragmentActivity)activity;
            OnAttach(activity);
            // Every callback gets a null saved state; Android passes the saved Bundle when
            // recreating.
            OnCreate(null);
            View = OnCreateView(activity.LayoutInflater, container, null);
            if (View != null)
                OnViewCreated(View, null);
            return View;
        }

        void IHostedFragment.ActivityCreated()
        {
            OnActivityCreated(null);
            // Start and resume follow creation at once, whatever state the activity is in; Android
            // moves them with the activity's state.
            OnStart();
            OnResume();
            IsResumed = true;
        }

        void IHostedFragment.Destroy()
        {
            IsResumed = false;
            OnPause();
            OnStop();
            OnDestroyView();
            OnDestroy();
            OnDetach();
            Activity = null;
        }
    }
}
