// Stand-in for Android.App.IntentFilterAttribute: the actions a receiver or screen takes; the device
// delivers a broadcast of one of them to the receiver.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
    }
}
