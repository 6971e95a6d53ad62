// Stand-in for Android.Content.Res (Mono.Android): the stand-in device's screen (1080 x 1920 at
// density 3) and locale (the machine's culture, en_US when it has none); assets and resources are
// files in the app's apk/assets and apk/res/<type> folders.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        static readonly DisplayMetrics metrics = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f };
        static readonly Configuration configuration = new Configuration();
        static readonly List<string> identifiers = new List<string>();
        readonly string folder;

        internal Resources(string folder) { this.folder = folder; }

        /// <summary>The system's resources: no app resources, the device's screen and configuration.</summary>
        public static Resources System { get; } = new Resources(null);

        public DisplayMetrics DisplayMetrics => metrics;

        public Configuration Configuration => configuration;

        /// <summary>The id of the app resource of that type and name (its file name without extension), or 0.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var dir = folder == null ? null : Path.Combine(folder, defType);
            if (dir == null || !Directory.Exists(dir))
                return 0;
            foreach (var file in Directory.EnumerateFiles(dir)) {
                if (Path.GetFileNameWithoutExtension(file) != name)
                    continue;
                lock (identifiers) {
                    if (!identifiers.Contains(file))
                        identifiers.Add(file);
                    return 0x7f010000 + identifiers.IndexOf(file) + 1;
                }
            }
            return 0;
        }

        internal string PathOf(int id)
        {
            lock (identifiers)
                return id > 0x7f010000 && id - 0x7f010000 <= identifiers.Count ? identifiers[id - 0x7f010000 - 1] : null;
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public Configuration()
        {
            var culture = CultureInfo.CurrentCulture;
            if (culture.Name == "")
                culture = CultureInfo.GetCultureInfo("en-US");
            Locale = new Java.Util.Locale(culture.TwoLetterISOLanguageName, culture.IsNeutralCulture ? "" : new RegionInfo(culture.Name).TwoLetterISORegionName);
        }

        public Java.Util.Locale Locale { get; set; }
    }

    public sealed class AssetManager : Java.Lang.Object
    {
        readonly string folder;

        internal AssetManager(string folder) { this.folder = folder; }

        public Stream Open(string fileName)
        {
            var path = Path.Combine(folder, fileName);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }
}
