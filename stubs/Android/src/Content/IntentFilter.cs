// Stand-in for Android.Content.IntentFilter: the actions a registered receiver takes.
using System.Collections.Generic;

namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();

        public IntentFilter()
        {
        }

        public IntentFilter(string action)
        {
            Actions.Add(action);
        }

        public bool HasAction(string action)
        {
            return Actions.Contains(action);
        }
    }
}
