// Stand-in for Android.Provider (Mono.Android): the device's settings tables, kept in memory. The
// Android id is made from the machine and package names, so one app on one machine keeps one id.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public class SettingNotFoundException : Android.Util.AndroidException
        {
            public SettingNotFoundException(string name) : base(name) { }
        }

        public static class Global
        {
            public const string AirplaneModeOn = "airplane_mode_on";
            public const string DeviceName = "device_name";

            static readonly ConcurrentDictionary<string, string> table = new ConcurrentDictionary<string, string> { [DeviceName] = Android.OS.Build.Model };

            public static string GetString(ContentResolver resolver, string name) => table.TryGetValue(name, out var value) ? value : null;

            public static bool PutString(ContentResolver resolver, string name, string value)
            {
                // Any caller may write here, whereas Android requires WRITE_SECURE_SETTINGS to
                // write global settings and throws SecurityException without it.
                table[name] = value;
                return true;
            }
        }

        public static class Secure
        {
            public const string AndroidId = "android_id";
            public const string LocationMode = "location_mode";
            public const string MockLocation = "mock_location";
            public const int LocationModeOff = 0;

            static readonly ConcurrentDictionary<string, string> table = new ConcurrentDictionary<string, string> {
                [AndroidId] = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Android.OS.Build.Model + "/" + Android.App.Application.Context.PackageName)), 0, 8).ToLowerInvariant(),
                [LocationMode] = "3",
                ["bluetooth_address"] = Android.Bluetooth.BluetoothAdapter.DefaultAdapter.Address,
            };

            public static string GetString(ContentResolver resolver, string name) => table.TryGetValue(name, out var value) ? value : null;

            public static int GetInt(ContentResolver resolver, string name)
                => int.TryParse(GetString(resolver, name), out var value) ? value : throw new SettingNotFoundException(name);

            public static bool PutString(ContentResolver resolver, string name, string value)
            {
                // Any caller may write here too, whereas Android throws SecurityException when an
                // app without WRITE_SECURE_SETTINGS writes a secure setting.
                table[name] = value;
                return true;
            }

            public static bool PutInt(ContentResolver resolver, string name, int value) => PutString(resolver, name, value.ToString());
        }
    }
}
