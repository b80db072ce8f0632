// Stand-in for SharpShowcaseView.Targets.ViewTarget: the view that a showcase points at; the device draws no
// pointer, so only the view is kept.
using Android.Views;

namespace SharpShowcaseView.Targets
{
    public class ViewTarget
    {
        public ViewTarget(View view)
        {
            View = view;
        }

        internal View View { get; private set; }
    }
}
