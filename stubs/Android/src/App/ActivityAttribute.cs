// Stand-in for Android.App.ActivityAttribute: marks a screen for the manifest; the device starts the one with
// MainLauncher = true and shows Label as the title. The app also puts it on Dialog subclasses.
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public string Name { get; set; }
        public bool NoHistory { get; set; }
        public Type ParentActivity { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }
}
