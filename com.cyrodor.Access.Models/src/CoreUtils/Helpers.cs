using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace com.cyrodor.Access
{
    /// <summary>
    /// The string tests the models call.
    /// </summary>
    public static class StringUtils
    {
        public static bool IsEmpty(string s) => string.IsNullOrEmpty(s);
        public static bool Empty(string s) => string.IsNullOrEmpty(s);
        public static bool IsNullOrEmpty(string s) => string.IsNullOrEmpty(s);
        public static bool EqualsAny(string s, string[] values) => values.Contains(s);
    }

    public static class Utility
    {
        /// <summary>
        /// Hex text such as a beacon major "00A1" to its number; -1 when it is not hex.
        /// </summary>
        public static int TryParseInt(string hex) => int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v) ? v : -1;
    }

    public static class Util
    {
        /// <summary>
        /// The hex head of a reader serial, e.g. "000000A1", to its number; 0 when it is not hex.
        /// </summary>
        public static long ToSerial(string hex) => long.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v) ? v : 0;

        public static void Log(string tag, string msg) => Logger.i(tag, msg);
    }

    /// <summary>
    /// Hex text and bytes, under the names the models use.
    /// </summary>
    public static class HexExtensions
    {
        public static byte[] HexToByteArray(this string hex) => hex == null ? null : Convert.FromHexString(hex);
        public static byte[] HexStringToByteArray(this string hex) => hex.HexToByteArray();
        public static byte[] Hex2Bytes(this string hex) => hex.HexToByteArray();
        public static string HexString(this byte[] bytes) => Convert.ToHexString(bytes);
    }

    public static class ByteHelper
    {
        public static string ToHexString(byte[] bytes) => bytes.HexString();
    }

    public static class CryptoHelper
    {
        public static byte[] FromHex(string hex) => hex.HexToByteArray();
    }

    public static class ProtoSerializer
    {
        public static T Deserialize<T>(Stream stream) => ProtoBuf.Serializer.Deserialize<T>(stream);
    }

    public static class TextExtensions
    {
        public static bool IsNotNull(this string s) => !string.IsNullOrEmpty(s);

        /// <summary>
        /// The server's Base64 text of key and certificate data.
        /// </summary>
        public static byte[] AsByteArray(this string s) => Convert.FromBase64String(s);

        public static bool IsNullOrEmpty<T>(this IList<T> list) => list == null || list.Count == 0;

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items) list.Add(item);
        }

        /// <summary>
        /// Epoch milliseconds, as the server sends them, to an instant.
        /// </summary>
        public static DateTimeOffset FromUnixTimeInstant(this long ms) => DateTimeOffset.FromUnixTimeMilliseconds(ms);

        public static DateTime ToUtcTime(this DateTimeOffset instant) => instant.UtcDateTime;
    }

    /// <summary>
    /// The clock that expiry checks use; server dates are UTC.
    /// </summary>
    public static class DateTimeKit
    {
        public static DateTime Now => DateTime.UtcNow;
    }

    public static class DateFormatter
    {
        public static string Format(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    public static class UptimeClock
    {
        public static TimeSpan GetUptime() => TimeSpan.FromMilliseconds(Environment.TickCount64);
    }

    public enum ContentFolderType
    {
        Access
    }

    /// <summary>
    /// The app's own content folder; media paths are relative to it.
    /// </summary>
    public static class DeviceCacher
    {
        public static string ContentFolder(ContentFolderType type, string relativePath = null)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return relativePath == null ? folder : Path.Combine(folder, relativePath);
        }
    }

    public class HashChecksums
    {
        private static readonly HashChecksums instance = new HashChecksums();

        public static HashChecksums GetInstance() => instance;

        /// <summary>
        /// The 32-byte SHA-256 of the data.
        /// </summary>
        public byte[] hash32(byte[] data) => SHA256.HashData(data);
    }

    public class GeoPoint { }

    /// <summary>
    /// This phone's device id: made once and kept in the app's content folder.
    /// </summary>
    public class BluetoothLeManager
    {
        public static BluetoothLeManager Instance { get; } = new BluetoothLeManager();

        private string deviceId;

        public string DeviceId()
        {
            if (deviceId != null) return deviceId;
            var file = DeviceCacher.ContentFolder(ContentFolderType.Access, "cyrodor_device_id");
            if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").ToUpperInvariant());
            return deviceId = File.ReadAllText(file);
        }
    }
}

namespace com.cyrodor.Access.CoreUtils
{
    /// <summary>
    /// This phone, as DeviceModel scores it: the host's Android.OS.Build.
    /// </summary>
    public class DeviceInfo
    {
        private static readonly DeviceInfo instance = new DeviceInfo();

        public static DeviceInfo Instance() => instance;

        public string OS => "Android";
        public string Manufacturer => Android.OS.Build.Manufacturer;
        public string Model => Android.OS.Build.Model;
        public string Version => Android.OS.Build.VERSION.Release;
    }
}

namespace com.cyrodor.Access.CommonUtils
{
    /// <summary>
    /// Short-range distances in metres on a flat patch of the earth around the points.
    /// </summary>
    public static class Math
    {
        private const double EarthRadius = 6371000d;

        public static double SimpleDistanceBetween(double lat1, double lng1, double lat2, double lng2)
        {
            var x = (lng2 - lng1) * System.Math.Cos((lat1 + lat2) / 2 * System.Math.PI / 180);
            var y = lat2 - lat1;
            return System.Math.Sqrt(x * x + y * y) * System.Math.PI / 180 * EarthRadius;
        }

        /// <summary>
        /// From the point (lat, lng) to the nearest point of the segment from (lat1, lng1) to (lat2, lng2).
        /// </summary>
        public static double SimpleDistanceBetween(double lat, double lng, double lat1, double lng1, double lat2, double lng2)
        {
            var k = System.Math.Cos(lat * System.Math.PI / 180);
            double ax = (lng1 - lng) * k, ay = lat1 - lat, dx = (lng2 - lng1) * k, dy = lat2 - lat1;
            var len2 = dx * dx + dy * dy;
            var t = len2 == 0 ? 0 : System.Math.Clamp(-(ax * dx + ay * dy) / len2, 0, 1);
            double px = ax + t * dx, py = ay + t * dy;
            return System.Math.Sqrt(px * px + py * py) * System.Math.PI / 180 * EarthRadius;
        }
    }
}
