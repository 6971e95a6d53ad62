// Stand-in for Android.Content (Mono.Android): the running app's context keeps its files in real
// folders under ANDROID_STANDIN_ROOT (default: <temp>/android-standin): the app's assets and
// resources under apk/, its data under data/data/<package>/; broadcasts reach the registered receivers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";

        internal static readonly string Root = System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_ROOT") ?? Path.Combine(Path.GetTempPath(), "android-standin");
        internal static readonly string ApkDir = Path.Combine(Root, "apk");
        static readonly string packageName = System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_PACKAGE") ?? "com.standin.app";
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly Resources resources = new Resources(Path.Combine(ApkDir, "res"));

        public virtual string PackageName => packageName;

        public ContentResolver ContentResolver => ContentResolver.Device;

        public Resources Resources => resources;

        public PackageManager PackageManager => PackageManager.Device;

        public AssetManager Assets { get; } = new AssetManager(Path.Combine(ApkDir, "assets"));

        public Java.IO.File FilesDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(Root, "data", "data", PackageName, "files")).FullName);

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (services) {
                // Only the activity, connectivity and location services are made here; any other
                // name gives null, even for services Android provides.
                if (!services.TryGetValue(name, out var service))
                    services[name] = service = name switch {
                        ActivityService => new Android.App.ActivityManager(),
                        ConnectivityService => new Android.Net.ConnectivityManager(),
                        LocationService => new Android.Locations.LocationManager(),
                        _ => null,
                    };
                return service;
            }
        }

        public Stream OpenFileInput(string name)
        {
            var path = Path.Combine(FilesDir.AbsolutePath, name);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(path + " (No such file or directory)");
            return File.OpenRead(path);
        }

        /// <summary>
        /// This stub does not check the name for a path separator, whereas Android throws
        /// IllegalArgumentException for one, here and in OpenFileInput and DeleteFile.
        /// </summary>
        public Stream OpenFileOutput(string name, FileCreationMode mode)
            => new FileStream(Path.Combine(FilesDir.AbsolutePath, name), mode == FileCreationMode.Append ? FileMode.Append : FileMode.Create);

        public bool DeleteFile(string name)
        {
            var path = Path.Combine(FilesDir.AbsolutePath, name);
            if (!File.Exists(path))
                return false;
            File.Delete(path);
            return true;
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
                receivers.Add((receiver, filter, this));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            // An unregistered receiver is ignored here, where Android throws
            // IllegalArgumentException.
            lock (receivers)
                receivers.RemoveAll(r => r.Receiver == receiver);
        }

        public void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> matching;
            lock (receivers)
                matching = receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList();
            // Receivers run at once on the sender's thread, before SendBroadcast returns; Android
            // delivers the broadcast later, on the receiver's main thread.
            foreach (var r in matching)
                r.Receiver.OnReceive(r.Context, intent);
        }
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768,
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Device = new ContentResolver();

        ContentResolver() { }
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(string action) { Action = action; }

        public string Action { get; set; }

        public Intent PutExtra(string name, int value)
        {
            extras[name] = value;
            return this;
        }

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();

        public IntentFilter(string action) { actions.Add(action); }

        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    public interface IServiceConnection : Android.Runtime.IJavaObject
    {
    }
}
