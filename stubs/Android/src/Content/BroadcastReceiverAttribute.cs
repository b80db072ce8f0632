// Stand-in for Android.Content.BroadcastReceiverAttribute: marks a receiver for the manifest.
using System;

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
    }
}
