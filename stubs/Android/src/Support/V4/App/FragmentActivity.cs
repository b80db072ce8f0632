// Stand-in for Android.Support.V4.App.FragmentActivity: an activity that hosts support fragments.
using System;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager supportFragmentManager;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager
        {
            get { return supportFragmentManager ?? (supportFragmentManager = new FragmentManager(Fragments)); }
        }
    }
}
