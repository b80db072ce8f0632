// Stand-in for Android.Content.ComponentName: the class an intent names.
using System;

namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        internal readonly Type Type;

        public ComponentName(Context pkg, Type type)
        {
            Type = type;
            // A null context gives a null package here; Android throws.
            PackageName = pkg == null ? null : pkg.PackageName;
        }

        public ComponentName(Context pkg, Java.Lang.Class cls) : this(pkg, cls.Type)
        {
        }

        public string PackageName { get; private set; }
        public string ClassName { get { return Type.FullName; } }
        public string ShortClassName { get { return Type.Name; } }

        public override string ToString()
        {
            return ClassName;
        }
    }
}
