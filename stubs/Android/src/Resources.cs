// Stand-in for Android.Content.Res.Resources and Android.Runtime.ResourceIdManager.
using System;

namespace Android.Content.Res
{
    public class Resources
    {
        public class NotFoundException : Exception
        {
            public NotFoundException() { }
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The ids of a stand-in build are the constants in Resource.Designer.cs; nothing to update.
        public static void UpdateIdValues() { }
    }
}
