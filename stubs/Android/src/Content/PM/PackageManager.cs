// Stand-in for Android.Content.PM.PackageManager: the app's own package, its version from the app assembly.
using System.Reflection;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        readonly string packageName;
        readonly Assembly app;

        internal PackageManager(string packageName, Assembly app)
        {
            this.packageName = packageName;
            this.app = app;
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != this.packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo(packageName, app);
        }

        public class NameNotFoundException : Java.Lang.Throwable
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}
