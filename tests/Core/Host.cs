/*
 * Shared setup for the Core tests. A static constructor runs once per run: it points the Android
 * environment at a fresh temp folder, sends every NLog level into an in-memory target, and
 * registers the Xamarin.Forms dependency services the tests resolve. Helpers add folders, PNG
 * files and a temporary locale. Test classes call the empty Start only to force that setup to run
 * first. Parallel runs are turned off for the assembly because all tests share this static state
 * and change device-wide settings.
 */
using System;
using System.IO;
using Android.App;
using Android.Graphics;
using Cyteno.Core;
using Cyteno.Core.Android.Services;
using Cyteno.Core.Native.Share.NLog;
using Cyteno.Core.Shared.Services;
using NLog.Config;
using NLog.Targets;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CoreTests
{
    /// <summary>Starts the stand-in device once, and registers the 005 services as the program does.</summary>
    static class Host
    {
        /// <summary>
        /// A new GUID per run keeps files from an earlier run out of this one.
        /// </summary>
        public static readonly string Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Each log line is kept as logger|level|message, so a test can match on all three parts.
        /// </summary>
        public static readonly MemoryTarget Log = new MemoryTarget { Layout = "${logger}|${level}|${message}" };

        static Host()
        {
            // Static field initializers run before this body, so Root is set here; it goes into
            // the environment before Forms.Init and any service starts.
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_ROOT", Root);
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(Log);
            // Logging is configured before the log service below is made from NLogManager.
            NLog.LogManager.Configuration = config;

            // As SessionAsyncAndroid.InitializeServices does.
            Forms.Init(Application.Context, null);
            DependencyService.Register<Cyteno.Core.Http.IHttp, HttpHandlerDroid>();
            DependencyService.Register<Cyteno.Core.Location.IGPSService, GPSServiceAndroid>();
            DependencyService.Register<Cyteno.Core.Hash.IHash, HashDroid>();
            DependencyService.Register<Cyteno.Core.Localize.ILocalizeService, LocalizeServiceAndroid>();
            DependencyService.Register<Cyteno.Core.Net.INetwork, NetworkDroid>();
            // This Get works only because IHttp is registered just above; swapping the two lines
            // would ask for an unregistered service.
            DependencyService.Get<Cyteno.Core.Http.IHttp>().SetLogLevel(Cyteno.Core.Http.HttpLogLevel.Basic);
            Cyteno.Core.Android.Assembly.Init();
            DependencyService.Register<Cyteno.Core.Device.IDeviceService, DeviceServiceAndroid>();
            DependencyService.Register<Cyteno.Core.Security.ISecurity, SecurityDroid>();
            // RegisterSingleton hands out this one logger instance on every Get, unlike the
            // Register calls, which name a type.
            DependencyService.RegisterSingleton<Cyteno.Core.Log.ILogService>(new NLogManager().GetLogger());
            DependencyService.Register<Cyteno.Core.Timers.ITimer, Cyteno.Core.Android.Services.Timer>();
            Cyteno.Core.Log.Logger.SetLogLevel(Cyteno.Core.Log.LogLevel.Information);
            // What the program has to add for the jobs of 005.
            DependencyService.Register<IDeviceServiceAndroid, DeviceExtensionAndroid>();
            DependencyService.Register<IApp, DimensionService>();
            SecurityBase.SecureStorage = new Cyrodor.Xamarin.Essentials.SecureStorage();
        }

        public static void Start() { }

        /// <summary>
        /// Directory.CreateDirectory makes every missing level and leaves an existing folder as it
        /// is, so Folder can be called again with the same parts.
        /// </summary>
        public static string Folder(params string[] parts) => Directory.CreateDirectory(System.IO.Path.Combine(Root, System.IO.Path.Combine(parts))).FullName;

        /// <summary>A PNG of that size, written through the stand-in's bitmaps.</summary>
        public static string Png(string path, int width, int height)
        {
            // The using closes the file once Compress has written it, so the returned path can be
            // read at once.
            using (var file = File.Create(path))
                Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, file);
            return path;
        }

        /// <summary>Runs the test under another device locale, then puts the old one back.</summary>
        public static void WithLocale(string language, string country, Action test)
        {
            var configuration = Application.Context.Resources.Configuration;
            var old = configuration.Locale;
            configuration.Locale = new Java.Util.Locale(language, country);
            // The old locale is restored in finally, so a failing assertion does not leave the
            // next test under the wrong locale.
            try { test(); } finally { configuration.Locale = old; }
        }
    }
}
