// Stand-in for Android.App.FragmentManager: the fragments of an activity.
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly HostedFragments fragments;

        internal FragmentManager(HostedFragments fragments)
        {
            this.fragments = fragments;
        }

        public IList<Fragment> Fragments { get { return fragments.All.OfType<Fragment>().ToList(); } }

        public Fragment FindFragmentById(int id)
        {
            return fragments.FindById(id) as Fragment;
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return fragments.FindByTag(tag) as Fragment;
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(new FragmentSteps(fragments));
        }

        public bool ExecutePendingTransactions()
        {
            return fragments.RunPending();
        }
    }
}
