/*
 * Declares the platform services the core code depends on: device files and facts, GPS, hashing,
 * HTTP, localisation, network reachability, secure key storage, logging and timers. Each is only
 * an interface here. The implementations shown are DeviceService for IDeviceService,
 * ICustomHttpHandlerService for IHttp and LogService for ILogService, and the Logger here is a
 * second name for the static log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Cyteno.Core.Services;

namespace Cyteno.Core.Device
{
    /// <summary>
    /// Matches the public members of DeviceService one for one, which is how that class meets it.
    /// </summary>
    public interface IDeviceService
    {
        bool DirectoryCreate(string path);
        bool DirectoryExists(string path);
        bool DirectoryRemove(string path);
        bool FileAppend(string path, IList<string> content);
        bool FileAppend(string path, string content);
        void FileCopy(string src, string dest, bool allowOverride);
        bool FileDelete(string path);
        bool FileExists(string path);
        void FileMove(string src, string dest);
        string FileRead(string path);
        StreamReader FileReader(string path);
        byte[] FileReadBytes(string path);
        IList<string> FileReadToList(string path);
        bool FileWrite(string path, IList<string> content);
        bool FileWrite(string path, string content);
        bool FileWrite(string path, byte[] content);
        DeviceInformation GetDeviceInformation();
        TimeSpan GetUptime();
        bool IsFormat24h();
        string GetPath(ItemFolder folder);
        bool StartTrackingPowerMode();
        void StopTrackingPowerMode();
        string PathCombine(params string[] paths);
        string FileName(string path);
        int ThreadId();
        string MineType(string filename);
        bool ValidImage(string filePath);
    }
}

namespace Cyteno.Core.Location
{
    public interface IGPSService
    {
        void Check(Action<LocationServiceStatus> onFinish);
        UnitType GetDefaultUnitType(Action<UnitType> onFinish);
        GPSLocation GetPosition();
        bool IsFakeGPS();
        void StartUpdate(bool repeat, Action<GPSLocation> updated, long minTime, float minDistance);
        void StopUpdate();
    }
}

namespace Cyteno.Core.Hash
{
    public interface IHash
    {
        string SHA512(string input);
    }
}

namespace Cyteno.Core.Http
{
    /// <summary>
    /// Order matters: the HTTP client logs a part when the set level is at or above that part's
    /// level, so each level includes the ones before it, and reordering the members changes what
    /// gets logged.
    /// </summary>
    public enum HttpLogLevel
    {
        None,
        Basic,
        Headers,
        Body,
    }

    public interface IHttp
    {
        void SetLogLevel(HttpLogLevel level);
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken = default);
    }
}

namespace Cyteno.Core.Localize
{
    public interface ILocalizeService
    {
        string GetLanguage();
        string GetLocale();
        void Load(string name);
        string Translate(string key);
    }
}

namespace Cyteno.Core.Net
{
    public interface INetwork : IDisposable
    {
        bool IsConnected { get; }
        Task<bool> IsReachableAsync(string host, int port, int msTimeout);
    }
}

namespace Cyteno.Core.Security
{
    public interface ISecurity
    {
        /// <summary>
        /// synchronizable defaults to false for both Load and Save; Remove takes only the key.
        /// </summary>
        byte[] Load(string key, bool synchronizable = false);
        bool Save(string key, byte[] data, bool synchronizable = false);
        bool Remove(string key);
    }
}

namespace Cyteno.Core.Log
{
    /// <summary>
    /// Ordered from lowest to highest; Logger drops any message whose level is below the one set.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error,
    }

    public interface ILogService
    {
        void Write(LogLevel level, string tag, string message, Exception exception = null);
    }

    /// <summary>The static log (Cyteno.Core.Logger) under the name 004 gives it.</summary>
    public sealed class Logger : Cyteno.Core.Logger
    {
        /// <summary>
        /// The private constructor blocks instances and sealed blocks subclasses; callers reach the
        /// inherited static methods through this class's name.
        /// </summary>
        Logger() { }
    }
}

namespace Cyteno.Core.Timers
{
    public interface ITimer : IDisposable
    {
        TimeSpan Interval { get; set; }
        bool Repeat { get; set; }
        event EventHandler Elapsed;
        void Start();
        void Stop();
    }
}
