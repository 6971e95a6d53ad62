// Stand-in for Android.Content.PM (Mono.Android): the stand-in device has the running app installed;
// its version is the version of the host program (the entry assembly), as an APK's manifest gives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128,
        Permissions = 4096,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public int VersionCode { get; set; }

        public string VersionName { get; set; }

        public IList<string> RequestedPermissions { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Device = new PackageManager();

        readonly Lazy<List<PackageInfo>> installed = new Lazy<List<PackageInfo>>(() => {
            var version = (Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly).GetName().Version ?? new Version(1, 0);
            return new List<PackageInfo> {
                new PackageInfo {
                    PackageName = Android.App.Application.Context.PackageName,
                    VersionCode = version.Major * 10000 + version.Minor * 100 + Math.Max(version.Build, 0),
                    VersionName = version.ToString(3),
                },
            };
        });

        PackageManager() { }

        /// <summary>
        /// The flags are ignored, so RequestedPermissions stays null even when Permissions is asked
        /// for, unlike Android.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
            => installed.Value.FirstOrDefault(p => p.PackageName == packageName) ?? throw new NameNotFoundException(packageName);

        /// <summary>
        /// Only the running app is listed here, whereas Android lists every installed app.
        /// </summary>
        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags)
            => installed.Value.Select(p => new ApplicationInfo { PackageName = p.PackageName }).ToList();

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
