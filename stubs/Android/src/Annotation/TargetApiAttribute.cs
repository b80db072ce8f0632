// Stand-in for Android.Annotation.TargetApiAttribute (files import Android.Annotation).
using System;

namespace Android.Annotation
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TargetApiAttribute : Attribute
    {
        public int Value { get; set; }
    }
}
