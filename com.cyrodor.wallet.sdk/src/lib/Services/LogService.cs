using System;
using System.IO;
using System.Linq;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using Cyteno.Core.Device;
using Cyteno.Core.Services;
using Newtonsoft.Json.Linq;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using Xamarin.Forms;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// What the SDK logged on this device: NLog writes it to a file a day in the device's log folder,
    /// one JSON entry a line, and this reads it back.
    /// </summary>
    public class LogService
    {
        const string TargetName = "sdk-file";
        static string folder;

        public static LogService Instance { get; } = new LogService();

        /// <summary>Adds the log file to NLog's configuration (once) and writes at the level the debug-log setting gives; run at initialize.</summary>
        public static void Configure()
        {
            var device = DependencyService.Get<IDeviceService>();
            folder = device.PathCombine(device.GetPath(ItemFolder.LocalApplicationData), "logs");
            // Entries are looked up by time: each is stamped with the clock's time, not a cached one.
            NLog.Time.TimeSource.Current = new NLog.Time.AccurateUtcTimeSource();
            var config = NLog.LogManager.Configuration ?? new LoggingConfiguration();
            if (config.FindTargetByName(TargetName) == null) {
                config.AddRuleForAllLevels(new FileTarget(TargetName) {
                    FileName = Path.Combine(folder, "${shortdate}.log"),
                    KeepFileOpen = false,
                    Layout = new JsonLayout { Attributes = {
                        new JsonAttribute("Time", "${date:universalTime=true:format=o}"),
                        new JsonAttribute("Level", "${level}"),
                        new JsonAttribute("Message", "${message}"),
                        new JsonAttribute("Exception", "${exception:format=tostring}"),
                    } },
                });
                NLog.LogManager.Configuration = config;
            }
            // The wallet's store is handed over after this step; the setting is on the device's secure storage already.
            ApplyLevel(Cyrodor.Xamarin.Essentials.SecureStorage.GetAsync(ConfigurationService.DebugLogKey).Result == "true");
        }

        internal static void ApplyLevel(bool debug) => Cyteno.Core.Logger.SetLogLevel(debug ? Cyteno.Core.Log.LogLevel.Debug : Cyteno.Core.Log.LogLevel.Information);

        /// <summary>The log folder, after deleting its files when asked.</summary>
        internal string Folder(bool clearLogFiles)
        {
            if (clearLogFiles && Directory.Exists(folder))
                foreach (var file in Directory.GetFiles(folder, "*.log"))
                    File.Delete(file);
            return folder;
        }

        /// <summary>
        /// The entries logged from one time to another, both included, oldest first. The times are
        /// "ticks from 1970" as a Java app counts them (System.currentTimeMillis): milliseconds since
        /// 1970-01-01 UTC, the unit of each entry's Time too.
        /// </summary>
        public string Get(long fromDateTick, long toDateTick) => Get(fromDateTick, toDateTick, 0, int.MaxValue);

        /// <summary>The page of limit entries from startIndex of those.</summary>
        public string Get(long fromDateTick, long toDateTick, int startIndex, int limit)
        {
            if (folder == null)
                return Server.Fail(SWDKErrorCode.NotInitialized, "The SDK is not initialized.").toJson();
            if (startIndex < 0 || limit < 1)
                return Server.Fail(SWDKErrorCode.InvalidParameter, "The page starts at 0 or later and holds 1 entry or more.").toJson();
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.log").OrderBy(f => f) : Enumerable.Empty<string>();
            var entries = files.SelectMany(Lines).Select(JObject.Parse)
                .Select(entry => { entry["Time"] = ((DateTimeOffset) entry["Time"]).ToUnixTimeMilliseconds(); return entry; })
                .Where(entry => (long) entry["Time"] >= fromDateTick && (long) entry["Time"] <= toDateTick);
            return new DataBody { Data = new JArray(entries.Skip(startIndex).Take(limit)) }.toJson();
        }

        /// <summary>A file's lines, read while NLog may be writing to it.</summary>
        static string[] Lines(string path)
        {
            using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
            return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }
    }
}
