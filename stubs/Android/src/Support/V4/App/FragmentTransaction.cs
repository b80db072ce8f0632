// Stand-in for Android.Support.V4.App.FragmentTransaction: fragments put into or taken out of the screen's views on commit.
namespace Android.Support.V4.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentSteps steps;

        internal FragmentTransaction(FragmentSteps steps)
        {
            this.steps = steps;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { steps.Put(fragment, containerViewId, null, false); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { steps.Put(fragment, containerViewId, tag, false); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { steps.Put(fragment, containerViewId, null, true); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { steps.Put(fragment, containerViewId, tag, true); return this; }
        public FragmentTransaction Remove(Fragment fragment) { steps.Remove(fragment); return this; }
        /// <summary>
        /// Records nothing here, unlike Android, where pressing Back then reverses the committed
        /// transaction.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) { return this; }
        public int Commit() { return steps.Commit(); }
        public int CommitAllowingStateLoss() { return steps.Commit(); }
    }
}
