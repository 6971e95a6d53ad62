/*
 * Implements the Android side of the shared device service: file and directory operations,
 * platform paths, MIME lookup, image checks, clock and thread queries, and a device-information
 * snapshot. Most file members are thin wrappers over System.IO that re-check the file system
 * afterwards, so a write or delete reports what is on disk rather than assuming success. The
 * snapshot method queries the package manager, system settings, the Bluetooth adapter, storage and
 * RAM in a fixed order. Each query sits in its own try block, so one failure is logged and leaves
 * a default value instead of aborting the whole snapshot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Com.Cyrodor.Access.Core.Models;
using Com.Cyrodor.Access.CoreUtils;
using Cyteno.Core.Services;
using Cyteno.Core.Utils;
using Xamarin.Forms;
using ActivityManager = Android.App.ActivityManager;
using AndroidApplication = Android.App.Application;
using AndroidEnvironment = Android.OS.Environment;
using BitmapFactory = Android.Graphics.BitmapFactory;
using BluetoothAdapter = Android.Bluetooth.BluetoothAdapter;
using Build = Android.OS.Build;
using Context = Android.Content.Context;
using DateFormat = Android.Text.Format.DateFormat;
using DisplayMetrics = Android.Util.DisplayMetrics;
using MimeTypeMap = Android.Webkit.MimeTypeMap;
using Resources = Android.Content.Res.Resources;
using Settings = Android.Provider.Settings;
using StatFs = Android.OS.StatFs;
using SystemClock = Android.OS.SystemClock;

namespace Cyteno.Core.Android.Services
{
    public class DeviceServiceAndroid : DeviceService
    {
        /// <summary>
        /// Full type name used as the tag for every Debug warning and error written by this class.
        /// </summary>
        private static readonly string TAG = typeof(DeviceServiceAndroid).FullName;
        private const  string             ASSET_PREFIX = "file:///android_asset/";
        private const string LogTag = "Device Service Android";
        /// <summary>
        /// Resolved once through the Xamarin.Forms DependencyService and used only to turn model
        /// and Android ID metadata into the UDID.
        /// </summary>
        private readonly IDeviceServiceAndroid DeviceExtension;

        public DeviceServiceAndroid()
        {
            this.DeviceExtension = DependencyService.Get<IDeviceServiceAndroid>();
        }

        /// <summary>
        /// Creates the directory only when it is missing, so calling it on an existing directory is
        /// harmless. The result comes from a fresh existence check, so it means "the directory
        /// exists now", not "this call created it".
        /// </summary>
        protected override bool doDirectoryCreate(string path)
        {
            var dirInfo = new DirectoryInfo(path);

            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            return doDirectoryExists(path);
        }

        protected override bool doDirectoryExists(string path)
        {
            return new DirectoryInfo(path).Exists;
        }

        /// <summary>
        /// DirectoryInfo.Delete() is not recursive, so a non-empty directory throws instead of
        /// returning false. A missing directory returns true because the final check sees that it
        /// is gone.
        /// </summary>
        protected override bool doDirectoryRemove(string path)
        {
            var dirInfo = new DirectoryInfo(path);

            if (dirInfo.Exists)
            {
                dirInfo.Delete();
            }

            return !doDirectoryExists(path);
        }

        /// <summary>
        /// Appends each list item as its own line and creates the file if needed. It always returns
        /// true; any I/O failure surfaces as an exception.
        /// </summary>
        protected override bool doFileAppend(string path, IList<string> content)
        {
            File.AppendAllLines(path, content);
            return true;
        }

        protected override bool doFileAppend(string path, string content)
        {
            File.AppendAllText(path, content);
            return true;
        }

        /// <summary>
        /// When allowOverride is false and dest already exists, File.Copy throws rather than
        /// overwriting.
        /// </summary>
        protected override void doFileCopy(string src, string dest, bool allowOverride)
        {
            File.Copy(src, dest, allowOverride);
        }

        /// <summary>
        /// File.Delete does not throw for a missing file, so deleting an absent path still returns
        /// true through the existence check.
        /// </summary>
        protected override bool doFileDelete(string path)
        {
            File.Delete(path);
            return !doFileExists(path);
        }

        protected override bool doFileExists(string path)
        {
            return File.Exists(path);
        }

        protected override void doFileMove(string src, string dest)
        {
            File.Move(src, dest);
        }

        /// <summary>
        /// The attributes are reset to Normal before reading, which requires the file to exist: a
        /// missing path throws from SetAttributes before any read is tried.
        /// </summary>
        protected override string doFileRead(string path)
        {
            File.SetAttributes(path, FileAttributes.Normal);
            return File.ReadAllText(path);

        }

        /// <summary>
        /// The caller owns the returned reader and must dispose it to release the file handle.
        /// </summary>
        protected override StreamReader doFileReader(string path)
        {
            return File.OpenText(path);
        }

        protected override byte[] doFileReadBytes(string path)
        {
            File.SetAttributes(path, FileAttributes.Normal);
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// File.ReadAllLines returns an array, which Values.AsList wraps so callers get the IList
        /// contract of the base class.
        /// </summary>
        protected override IList<string> doFileReadToList(string path)
        {
            File.SetAttributes(path, FileAttributes.Normal);
            return Values.AsList(File.ReadAllLines(path));
        }

        /// <summary>
        /// Unlike the read methods, attributes are normalised after writing, once the file is sure
        /// to exist. The return value is the existence check, not the write result.
        /// </summary>
        protected override bool doFileWrite(string path, IList<string> content)
        {
            File.WriteAllLines(path, content);
            File.SetAttributes(path, FileAttributes.Normal);
            return doFileExists(path);
        }

        protected override bool doFileWrite(string path, string content)
        {
            File.WriteAllText(path, content);
            File.SetAttributes(path, FileAttributes.Normal);
            return doFileExists(path);
        }

        protected override bool doFileWrite(string path, byte[] content)
        {
            File.WriteAllBytes(path, content);
            File.SetAttributes(path, FileAttributes.Normal);
            return doFileExists(path);
        }

        /// <summary>
        /// Builds an AppDeviceInformation in a fixed order: screen, app identity, device name,
        /// hardware, locale, Bluetooth address, storage, model, UDID, OS and RAM. appId must be
        /// read before the device-name and MAC steps, because both branch on the key fetch mode
        /// stored for that app id.
        /// </summary>
        protected override DeviceInformation doGetDeviceInformation()
        {
            // All values start as null and each is set to a default just before its query. A
            // failed query therefore leaves "" (or -1 or true for the numeric flags) rather than
            // null.
            String build      = null, version     = null, appId      = null, deviceName = null, hardware = null,
                   locale     = null, bluetoothAddress = null, macAddress = null, memoryAvailable = null,
                   model      = null, androidId   = null, udid       = null, firmware   = null, osVersion = null;

            long availableSpace = 0;
            bool isLowMemory    = false;

            DisplayMetrics displayMetrics = Resources.System.DisplayMetrics;
            // A square screen counts as Vertical, because only width strictly greater than height
            // gives Horizontal.
            Orientation orientation = displayMetrics.WidthPixels > displayMetrics.HeightPixels
                ? Orientation.Horizontal
                : Orientation.Vertical;
            // Dividing pixels by density gives density-independent units. For example, 1080 x 1920
            // pixels at density 3.0 become a size of 360 x 640.
            DeviceScreenInformation screenInfo = new DeviceScreenInformation()
                .WithOrientation(orientation)
                .WithSize(new Size(displayMetrics.WidthPixels / displayMetrics.Density,
                                   displayMetrics.HeightPixels / displayMetrics.Density));

            // APP
            build = "";
            try
            {
                // The integer VersionCode is stored as a string so that all app identity fields
                // share one type.
                build = Convert.ToString(Forms.Context.PackageManager.GetPackageInfo(Forms.Context.PackageName, 0).VersionCode);
            }
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device app build number: " + ex);
            }

            version = "";
            try {version = Forms.Context.PackageManager.GetPackageInfo(Forms.Context.PackageName, 0).VersionName;}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device app version number: " + ex);
            }

            appId = "";
            try {appId = AndroidApplication.Context.PackageName;}
            catch (Exception ex) {Debug.Error(TAG, "Cannot get app name", ex);}

            // DEVICE
            deviceName = "";
            try
            {
                // Apps with no entry in the key fetch map, or whose entry is SAP_1, use the global
                // device-name setting. Every other mode uses the Bluetooth adapter name.
                if (!AppDeviceInformation.GetKeyFetchModes().ContainsKey(appId) ||
                    AppDeviceInformation.GetKeyFetchModes()[appId] == KeyFetchMode.SAP_1)
                {
                    deviceName = Settings.Global.GetString(CytenoActivity.GetContext().ContentResolver, Settings.Global.DeviceName);
                }
                else
                {
                    deviceName = BluetoothAdapter.DefaultAdapter.Name;
                    // If the adapter name is literally "SAP_1", it falls back to the global
                    // device-name setting, just as the SAP_1 fetch mode does.
                    if (deviceName == "SAP_1")
                    {
                        deviceName = Settings.Global.GetString(CytenoActivity.GetContext().ContentResolver, Settings.Global.DeviceName);
                    }
                }

                // Whichever source was used, an empty result falls back to Build.Model, so the
                // name is rarely blank unless an exception occurred first.
                if (Values.IsEmpty(deviceName))
                {
                    deviceName = Build.Model;
                }
            }
            catch (Exception ex) 
            {
                Debug.Warning(TAG, "Cannot get device name : " + ex);
            }

            hardware = "";
            try {hardware = string.Format("{0} {1}", Build.Manufacturer, Build.Model);}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device hardware: " + ex);
            }

            locale = "";
            // Locale.ToString uses an underscore, so "en_US" becomes "en-US" here.
            try {locale = CytenoActivity.GetContext().Resources.Configuration.Locale.ToString().Replace('_', '-');}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device locale: " + ex);
            }

            // MAC ADDRESS
            bluetoothAddress = "";
            macAddress       = "";
            try
            {
                // This condition is the opposite of the device-name branch. Only apps present in
                // the map with a mode other than SAP_1 read an address; for all others, both
                // address fields stay empty.
                if (AppDeviceInformation.GetKeyFetchModes().ContainsKey(appId) &&
                    AppDeviceInformation.GetKeyFetchModes()[appId] != KeyFetchMode.SAP_1)
                {
                    macAddress = BluetoothAdapter.DefaultAdapter.Address;
                    // When the adapter reports exactly this address, the value is read from the
                    // secure "bluetooth_address" setting instead.
                    if (string.Equals(macAddress, "02:00:00:00:00:00"))
                    {
                        macAddress = Settings.Secure.GetString(CytenoActivity.GetContext().ContentResolver, "bluetooth_address");
                    }
                    // Both fields receive the same value, whichever source produced it.
                    bluetoothAddress = macAddress;
                }
            }
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device mac address: " + ex);
            }

            // MEMORY
            availableSpace = -1;
            try
            {
                StatFs statFs = new StatFs(AndroidEnvironment.DataDirectory.AbsolutePath);
                // Free bytes are free blocks times block size, using the long variants to avoid
                // overflow. For example, 1,000,000 blocks of 4096 bytes give 4,096,000,000. The
                // value stays -1 if StatFs fails.
                availableSpace = statFs.AvailableBlocksLong * statFs.BlockSizeLong;
            }
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device memory available: " + ex);
            }
            // This field is always the fixed text "not-available"; the byte count is carried
            // separately in availableSpace, which is stored as deviceInfo.memory.
            memoryAvailable  = "not-available";

            // OS
            model = "";
            try {model = Build.Model;}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device model: " + ex);
            }

            // UUID
            androidId = "";
            try {androidId = Settings.Secure.GetString(CytenoActivity.GetContext().ContentResolver, Settings.Secure.AndroidId);}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device UDID: " + ex);
            }

            // The ID is upper-cased only when present, so the same device always yields the same
            // casing for the UDID input.
            if (!string.IsNullOrEmpty(androidId))
            {
                androidId = androidId.ToUpper();
            }

            // Model and upper-cased Android ID are the only inputs to GenerateUDID. This call is
            // outside any try block, so an exception from the extension propagates to the caller.
            var metadata = new MetaData().put("model_name", model)
                .put("android_id", androidId);
            udid = DeviceExtension.GenerateUDID(metadata);

            firmware = "";
            try {firmware = string.Format("Android {0}", Build.VERSION.SdkInt);}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device OS Name: " + ex);
            }

            osVersion = "";
            try {osVersion = Build.VERSION.Release;}
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device OS Version: " + ex);
            }

            // RAM
            isLowMemory = true;
            try
            {
                ActivityManager memoryManager = CytenoActivity.GetContext().GetSystemService(Context.ActivityService) as ActivityManager;
                ActivityManager.MemoryInfo memoryInfo = new ActivityManager.MemoryInfo();
                memoryManager.GetMemoryInfo(memoryInfo);

                if (memoryInfo != null)
                {
                    bool isOldVersion = ((int)Build.VERSION.SdkInt) < 26;
                    // Any one condition is enough: total RAM under 1,000,000,000 bytes, available
                    // RAM under 500,000,000 bytes, or an SDK level below 26. For example, 3 GB
                    // total with 400 MB free on SDK 28 gives true because of available RAM. The
                    // single | evaluates every operand.
                    isLowMemory = (memoryInfo.TotalMem < 1000000000L || memoryInfo.AvailMem < 500000000L) | isOldVersion;
                }
            }
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get device ram: " + ex);
            }

            AppDeviceInformation deviceInfo = new AppDeviceInformation();
            deviceInfo.appBuild                               = build;
            deviceInfo.appVersion                             = version;
            deviceInfo.appId                                  = appId;
            // The fetch mode is resolved again from appId, so it matches the mode that chose the
            // device-name and MAC branches above.
            deviceInfo.keyFetchMode                           = AppDeviceInformation.GetKeyFetchMode(appId);
            deviceInfo.macAddress                             = macAddress;
            deviceInfo.deviceName                             = deviceName;
            deviceInfo.hardware                               = hardware;
            deviceInfo.locale                                 = locale;
            deviceInfo.bluetoothAddress                       = bluetoothAddress;
            deviceInfo.memory                                 = availableSpace;
            deviceInfo.memoryAvailable                        = memoryAvailable;
            deviceInfo.screenInfo                             = screenInfo;
            deviceInfo.udid                                   = udid;
            deviceInfo.model                                  = model;
            deviceInfo.firmware                               = firmware;
            deviceInfo.osVersion                              = osVersion;
            deviceInfo.TargetOS                               = TargetPlatform.Android;
            deviceInfo.isLowMemory                            = isLowMemory;
            return deviceInfo;
        }

        /// <summary>
        /// SystemClock.UptimeMillis counts milliseconds since boot, excluding time in deep sleep. A
        /// failure leaves a zero TimeSpan.
        /// </summary>
        protected override TimeSpan doGetUptime()
        {
            TimeSpan uptime = default(TimeSpan);

            try
            {
                uptime = TimeSpan.FromMilliseconds(SystemClock.UptimeMillis());
            }
            catch (Exception ex)
            {
                Debug.Warning(TAG, "Cannot get uptime: " + ex);
            }

            return uptime;
        }

        /// <summary>
        /// Reads the user's 24-hour clock preference through the activity context rather than the
        /// application context.
        /// </summary>
        protected override bool doIsFormat24h()
        {
            return DateFormat.Is24HourFormat(CytenoActivity.GetContext());
        }

        /// <summary>
        /// ItemFolder.None and unmapped values give null from toSpecialFolder, which becomes an
        /// empty string here. Callers must treat "" as "no such folder".
        /// </summary>
        protected override string doPath(ItemFolder folder)
        {
            System.Environment.SpecialFolder? specialFolder = toSpecialFolder(folder);

            if (specialFolder != null)
            {
                return System.Environment.GetFolderPath((System.Environment.SpecialFolder) specialFolder);
            }

            return string.Empty;
        }

        /// <summary>
        /// Power-mode tracking is never started on this platform; returning false reports that to
        /// the caller.
        /// </summary>
        protected override bool doStartTrackingPowerMode()
        {
            return false;
        }

        protected override void doStopTrackingPowerMode()
        {
            
        }

        /// <summary>
        /// Path.Combine restarts at any later absolute segment, so combining "a" and "/b" gives
        /// "/b".
        /// </summary>
        protected override string doPathCombine(params string[] paths)
        {
            return Path.Combine(paths);
        }

        protected override string doFileName(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// Returns the managed thread id, which identifies the .NET thread rather than the Linux
        /// thread.
        /// </summary>
        protected override int doThreadId()
        {
            return System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Maps each ItemFolder member one-to-one onto the SpecialFolder member of the same name.
        /// None and any value not listed return null, so doPath can tell "no folder" apart from a
        /// real mapping.
        /// </summary>
        protected System.Environment.SpecialFolder? toSpecialFolder(ItemFolder folder)
        {
            switch (folder)
            {
                case ItemFolder.AdminTools               : return System.Environment.SpecialFolder.AdminTools;
                case ItemFolder.ApplicationData          : return System.Environment.SpecialFolder.ApplicationData;
                case ItemFolder.CDBurning                : return System.Environment.SpecialFolder.CDBurning;
                case ItemFolder.CommonAdminTools         : return System.Environment.SpecialFolder.CommonAdminTools;
                case ItemFolder.CommonApplicationData    : return System.Environment.SpecialFolder.CommonApplicationData;
                case ItemFolder.CommonDesktopDirectory   : return System.Environment.SpecialFolder.CommonDesktopDirectory;
                case ItemFolder.CommonDocuments          : return System.Environment.SpecialFolder.CommonDocuments;
                case ItemFolder.CommonMusic              : return System.Environment.SpecialFolder.CommonMusic;
                case ItemFolder.CommonOemLinks           : return System.Environment.SpecialFolder.CommonOemLinks;
                case ItemFolder.CommonPictures           : return System.Environment.SpecialFolder.CommonPictures;
                case ItemFolder.CommonProgramFiles       : return System.Environment.SpecialFolder.CommonProgramFiles;
                case ItemFolder.CommonProgramFilesX86    : return System.Environment.SpecialFolder.CommonProgramFilesX86;
                case ItemFolder.CommonPrograms           : return System.Environment.SpecialFolder.CommonPrograms;
                case ItemFolder.CommonStartMenu          : return System.Environment.SpecialFolder.CommonStartMenu;
                case ItemFolder.CommonStartup            : return System.Environment.SpecialFolder.CommonStartup;
                case ItemFolder.CommonTemplates          : return System.Environment.SpecialFolder.CommonTemplates;
                case ItemFolder.CommonVideos             : return System.Environment.SpecialFolder.CommonVideos;
                case ItemFolder.Cookies                  : return System.Environment.SpecialFolder.Cookies;
                case ItemFolder.Desktop                  : return System.Environment.SpecialFolder.Desktop;
                case ItemFolder.DesktopDirectory         : return System.Environment.SpecialFolder.DesktopDirectory;
                case ItemFolder.Favorites                : return System.Environment.SpecialFolder.Favorites;
                case ItemFolder.Fonts                    : return System.Environment.SpecialFolder.Fonts;
                case ItemFolder.History                  : return System.Environment.SpecialFolder.History;
                case ItemFolder.InternetCache            : return System.Environment.SpecialFolder.InternetCache;
                case ItemFolder.LocalApplicationData     : return System.Environment.SpecialFolder.LocalApplicationData;
                case ItemFolder.LocalizedResources       : return System.Environment.SpecialFolder.LocalizedResources;
                case ItemFolder.MyComputer               : return System.Environment.SpecialFolder.MyComputer;
                case ItemFolder.MyDocuments              : return System.Environment.SpecialFolder.MyDocuments;
                case ItemFolder.MyMusic                  : return System.Environment.SpecialFolder.MyMusic;
                case ItemFolder.MyPictures               : return System.Environment.SpecialFolder.MyPictures;
                case ItemFolder.MyVideos                 : return System.Environment.SpecialFolder.MyVideos;
                case ItemFolder.NetworkShortcuts         : return System.Environment.SpecialFolder.NetworkShortcuts;
                case ItemFolder.None                     : return null;
                case ItemFolder.Personal                 : return System.Environment.SpecialFolder.Personal;
                case ItemFolder.PrinterShortcuts         : return System.Environment.SpecialFolder.PrinterShortcuts;
                case ItemFolder.ProgramFiles             : return System.Environment.SpecialFolder.ProgramFiles;
                case ItemFolder.ProgramFilesX86          : return System.Environment.SpecialFolder.ProgramFilesX86;
                case ItemFolder.Programs                 : return System.Environment.SpecialFolder.Programs;
                case ItemFolder.Recent                   : return System.Environment.SpecialFolder.Recent;
                case ItemFolder.Resources                : return System.Environment.SpecialFolder.Resources;
                case ItemFolder.SendTo                   : return System.Environment.SpecialFolder.SendTo;
                case ItemFolder.StartMenu                : return System.Environment.SpecialFolder.StartMenu;
                case ItemFolder.Startup                  : return System.Environment.SpecialFolder.Startup;
                case ItemFolder.System                   : return System.Environment.SpecialFolder.System;
                case ItemFolder.SystemX86                : return System.Environment.SpecialFolder.SystemX86;
                case ItemFolder.Templates                : return System.Environment.SpecialFolder.Templates;
                case ItemFolder.UserProfile              : return System.Environment.SpecialFolder.UserProfile;
                case ItemFolder.Windows                  : return System.Environment.SpecialFolder.Windows;
                default: return null;
            }
        }

        /// <summary>
        /// The extension is taken from the name as a URL and then looked up in the platform MIME
        /// map. If no extension is returned, the result is null without a lookup.
        /// </summary>
        protected override string doMineType(string filename) {
            string extension = MimeTypeMap.GetFileExtensionFromUrl(filename);
            if (extension != null)
            {
                return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
            }
            return null;
        }

        /// <summary>
        /// With InJustDecodeBounds set, DecodeFile reads only the image header and fills OutWidth
        /// and OutHeight without allocating pixel data. The file counts as valid only when both are
        /// positive. A decode failure or any exception leaves the result false.
        /// </summary>
        public override bool ValidImage(string filePath) {
            bool result = false;
            try
            {
                BitmapFactory.Options optionDefault = new BitmapFactory.Options();
                optionDefault.InJustDecodeBounds = true;
                BitmapFactory.DecodeFile(filePath, optionDefault);
                result = optionDefault.OutWidth > 0 && optionDefault.OutHeight > 0;
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
