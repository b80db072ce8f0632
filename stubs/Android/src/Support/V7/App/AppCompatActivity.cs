// Stand-in for Android.Support.V7.App.AppCompatActivity: an activity with a support action bar (a Toolbar of its
// layout, or the device's own title bar).
using System;
using Android.Runtime;
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity
    {
        ActionBar supportActionBar;

        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ActionBar SupportActionBar { get { return supportActionBar ?? (supportActionBar = new ActionBar(this)); } }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            supportActionBar = new ActionBar(this);
        }
    }
}
