// Stand-in for Android.Content.PM.PackageInfo: the version name is the app assembly's version (informational
// version when it has one), the version code its build number.
using System.Reflection;

namespace Android.Content.PM
{
    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName, Assembly app)
        {
            PackageName = packageName;
            System.Version version = app == null ? new System.Version(1, 0) : app.GetName().Version;
            AssemblyInformationalVersionAttribute informational = app == null ? null : app.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            VersionName = informational != null ? informational.InformationalVersion : version.ToString();
            VersionCode = version.Build > 0 ? version.Build : 1;
        }

        public string PackageName { get; private set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode { get { return VersionCode; } }
    }
}
