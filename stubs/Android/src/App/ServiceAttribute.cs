// Stand-in for Android.App.ServiceAttribute: marks a service for the manifest.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }
}
