// Stand-in for Android.Support.V7.App.AppCompatActivity: an activity whose layout's Toolbar is its action bar; the
// device shows the activity's title.
using System;
using Android.Runtime;
using Android.Support.V4.App;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : FragmentActivity
    {
        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
        }
    }
}
