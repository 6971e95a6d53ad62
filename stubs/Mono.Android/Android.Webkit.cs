// Stand-in for Android.Webkit (Mono.Android): the MIME table is the machine's /etc/mime.types.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        static readonly Lazy<Dictionary<string, string>> types = new Lazy<Dictionary<string, string>>(() => {
            var map = new Dictionary<string, string>();
            if (File.Exists("/etc/mime.types"))
                foreach (var line in File.ReadLines("/etc/mime.types")) {
                    var fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 1; i < fields.Length && !fields[0].StartsWith("#"); i++)
                        map.TryAdd(fields[i], fields[0]);
                }
            return map;
        });

        MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The text after the last dot of the address's last path segment, leaving out query and fragment; "" when there is none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            var name = (url ?? "").Split('#')[0].Split('?')[0];
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot + 1);
        }

        public string GetMimeTypeFromExtension(string extension)
            => extension != null && types.Value.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
    }
}
