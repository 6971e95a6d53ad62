/*
 * Wraps the platform's file, folder and device-fact operations in one abstract class. Each public
 * method passes its arguments unchanged to a protected abstract do-method that the platform
 * subclass supplies, and returns that method's result. ValidImage is the one exception: it is left
 * abstract and public. The file also defines the plain data a platform returns: DeviceInformation
 * and its screen details, the Orientation and ItemFolder enums, and an app-level subclass with a
 * static table of key fetch modes per app id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyteno.Core.Device;
using Cyteno.Core.Services;
using Xamarin.Forms;

namespace Cyteno.Core.Services
{
    /// <summary>The device's files, folders and facts; each call goes to the platform's do-member.</summary>
    public abstract class DeviceService : IDeviceService
    {
        /// <summary>
        /// No checks, null tests or error handling happen at this level; the do-method decides what
        /// any argument means, including null or a missing path.
        /// </summary>
        public bool DirectoryCreate(string path) => doDirectoryCreate(path);

        public bool DirectoryExists(string path) => doDirectoryExists(path);

        public bool DirectoryRemove(string path) => doDirectoryRemove(path);

        public bool FileAppend(string path, IList<string> content) => doFileAppend(path, content);

        public bool FileAppend(string path, string content) => doFileAppend(path, content);

        /// <summary>
        /// allowOverride is passed on untouched, so doFileCopy decides whether an existing dest is
        /// replaced.
        /// </summary>
        public void FileCopy(string src, string dest, bool allowOverride) => doFileCopy(src, dest, allowOverride);

        public bool FileDelete(string path) => doFileDelete(path);

        public bool FileExists(string path) => doFileExists(path);

        public void FileMove(string src, string dest) => doFileMove(src, dest);

        public string FileRead(string path) => doFileRead(path);

        public StreamReader FileReader(string path) => doFileReader(path);

        public byte[] FileReadBytes(string path) => doFileReadBytes(path);

        public IList<string> FileReadToList(string path) => doFileReadToList(path);

        public bool FileWrite(string path, IList<string> content) => doFileWrite(path, content);

        public bool FileWrite(string path, string content) => doFileWrite(path, content);

        public bool FileWrite(string path, byte[] content) => doFileWrite(path, content);

        public DeviceInformation GetDeviceInformation() => doGetDeviceInformation();

        public TimeSpan GetUptime() => doGetUptime();

        public bool IsFormat24h() => doIsFormat24h();

        public string GetPath(ItemFolder folder) => doPath(folder);

        public bool StartTrackingPowerMode() => doStartTrackingPowerMode();

        public void StopTrackingPowerMode() => doStopTrackingPowerMode();

        /// <summary>
        /// Because of params, callers can pass paths one by one or as an array; either way
        /// doPathCombine gets a single array.
        /// </summary>
        public string PathCombine(params string[] paths) => doPathCombine(paths);

        public string FileName(string path) => doFileName(path);

        public int ThreadId() => doThreadId();

        public string MineType(string filename) => doMineType(filename);

        /// <summary>
        /// The only public member with no do-method behind it, so a subclass implements it
        /// directly.
        /// </summary>
        public abstract bool ValidImage(string filePath);

        /// <summary>
        /// A subclass must implement each of these; the public members above add nothing to their
        /// results.
        /// </summary>
        protected abstract bool doDirectoryCreate(string path);
        protected abstract bool doDirectoryExists(string path);
        protected abstract bool doDirectoryRemove(string path);
        protected abstract bool doFileAppend(string path, IList<string> content);
        protected abstract bool doFileAppend(string path, string content);
        protected abstract void doFileCopy(string src, string dest, bool allowOverride);
        protected abstract bool doFileDelete(string path);
        protected abstract bool doFileExists(string path);
        protected abstract void doFileMove(string src, string dest);
        protected abstract string doFileRead(string path);
        protected abstract StreamReader doFileReader(string path);
        protected abstract byte[] doFileReadBytes(string path);
        protected abstract IList<string> doFileReadToList(string path);
        protected abstract bool doFileWrite(string path, IList<string> content);
        protected abstract bool doFileWrite(string path, string content);
        protected abstract bool doFileWrite(string path, byte[] content);
        protected abstract DeviceInformation doGetDeviceInformation();
        protected abstract TimeSpan doGetUptime();
        protected abstract bool doIsFormat24h();
        protected abstract string doPath(ItemFolder folder);
        protected abstract bool doStartTrackingPowerMode();
        protected abstract void doStopTrackingPowerMode();
        protected abstract string doPathCombine(params string[] paths);
        protected abstract string doFileName(string path);
        protected abstract int doThreadId();
        protected abstract string doMineType(string filename);
    }

    /// <summary>
    /// A plain field bag with no constructor logic: every field keeps its default (null, 0 or
    /// false) until the platform's doGetDeviceInformation fills it.
    /// </summary>
    public class DeviceInformation
    {
        public string deviceName, hardware, locale, macAddress, bluetoothAddress, memoryAvailable, udid, model, firmware, osVersion;
        /// <summary>Free bytes of the data partition.</summary>
        public long memory;
        /// <summary>
        /// Null until assigned, and the With methods on DeviceScreenInformation are the only way to
        /// set its values.
        /// </summary>
        public DeviceScreenInformation screenInfo;
        public TargetPlatform TargetOS;
        public bool isLowMemory;
    }

    /// <summary>The screen's orientation and size in density-independent units.</summary>
    public class DeviceScreenInformation
    {
        public Orientation Orientation { get; private set; }

        public Size Size { get; private set; }

        /// <summary>
        /// Changes this instance and returns it so calls chain, as in new
        /// DeviceScreenInformation().WithOrientation(Orientation.Vertical).WithSize(new Size(360,
        /// 640)); if an instance is shared, every holder sees the change.
        /// </summary>
        public DeviceScreenInformation WithOrientation(Orientation orientation)
        {
            Orientation = orientation;
            return this;
        }

        public DeviceScreenInformation WithSize(Size size)
        {
            Size = size;
            return this;
        }
    }

    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// None is the first member, so a default ItemFolder is None; GetPath hands each value to
    /// doPath to become a platform path.
    /// </summary>
    public enum ItemFolder
    {
        None, AdminTools, ApplicationData, CDBurning, CommonAdminTools, CommonApplicationData, CommonDesktopDirectory,
        CommonDocuments, CommonMusic, CommonOemLinks, CommonPictures, CommonProgramFiles, CommonProgramFilesX86,
        CommonPrograms, CommonStartMenu, CommonStartup, CommonTemplates, CommonVideos, Cookies, Desktop,
        DesktopDirectory, Favorites, Fonts, History, InternetCache, LocalApplicationData, LocalizedResources,
        MyComputer, MyDocuments, MyMusic, MyPictures, MyVideos, NetworkShortcuts, Personal, PrinterShortcuts,
        ProgramFiles, ProgramFilesX86, Programs, Recent, Resources, SendTo, StartMenu, Startup, System, SystemX86,
        Templates, UserProfile, Windows,
    }
}

namespace Com.Cyrodor.Access.Core.Models
{
    /// <summary>The device information with the app's own: its build, version, id and key fetch mode.</summary>
    public class AppDeviceInformation : DeviceInformation
    {
        /// <summary>
        /// Static, so every AppDeviceInformation shares one table. It starts empty and is filled
        /// only through the live dictionary that GetKeyFetchModes returns.
        /// </summary>
        static readonly IDictionary<string, KeyFetchMode> keyFetchModes = new Dictionary<string, KeyFetchMode>();

        public string appBuild, appVersion, appId;
        /// <summary>
        /// A per-instance value, separate from the static table; nothing here keeps the two in
        /// step.
        /// </summary>
        public KeyFetchMode keyFetchMode;

        /// <summary>The apps, by id, that have a key fetch mode of their own.</summary>
        public static IDictionary<string, KeyFetchMode> GetKeyFetchModes() => keyFetchModes;

        /// <summary>SAP_1 for an app without a mode of its own.</summary>
        public static KeyFetchMode GetKeyFetchMode(string appId)
            => appId != null && keyFetchModes.TryGetValue(appId, out var mode) ? mode : KeyFetchMode.SAP_1;
    }

    /// <summary>
    /// SAP_1 is the only member and, as the first one, also the value of a default KeyFetchMode.
    /// </summary>
    public enum KeyFetchMode
    {
        SAP_1,
    }
}
