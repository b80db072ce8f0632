// Stand-in for Android.App.ApplicationAttribute: marks the app's Application class; the device starts it.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Theme { get; set; }
    }
}
