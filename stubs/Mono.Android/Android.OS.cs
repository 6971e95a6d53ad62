// Stand-in for Android.OS (Mono.Android): the stand-in device describes the machine it runs on,
// as an Android 13 (API 33) phone whose data partition is a folder under the stand-in's root.
using System;
using System.IO;
using System.Linq;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Tiramisu = 33,
    }

    public static class Build
    {
        public static string Manufacturer => System.Environment.OSVersion.Platform.ToString();

        public static string Model => System.Environment.MachineName;

        public static class VERSION
        {
            public static string Release => "13";

            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }

    public static class Environment
    {
        public static Java.IO.File DataDirectory => new Java.IO.File(Path.Combine(Android.Content.Context.Root, "data"));
    }

    /// <summary>Free space of the disk that holds the path, counted in 4 KiB blocks.</summary>
    public class StatFs : Java.Lang.Object
    {
        readonly long available;

        public StatFs(string path)
        {
            var full = Path.GetFullPath(path);
            available = DriveInfo.GetDrives().Where(d => d.IsReady && full.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal))
                .OrderByDescending(d => d.RootDirectory.FullName.Length).First().AvailableFreeSpace;
        }

        public long BlockSizeLong => 4096;

        public long AvailableBlocksLong => available / BlockSizeLong;
    }

    public static class SystemClock
    {
        public static long UptimeMillis() => System.Environment.TickCount64;
    }
}
