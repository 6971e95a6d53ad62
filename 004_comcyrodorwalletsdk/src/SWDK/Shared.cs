using Cyteno.Core.Device;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace SWDK.Shared
{
    /// <summary>
    /// Empty Init gives callers a type reference that keeps this assembly loaded.
    /// </summary>
    public class Assembly
    {
        public static void Init()
        {
        }
    }
}

namespace SWDK.Shared.Droid
{
    /// <summary>
    /// Empty Init gives callers a type reference that keeps this assembly loaded.
    /// </summary>
    public class Assembly
    {
        public static void Init()
        {
        }
    }
}

namespace SWDK.Shared.Session
{
    public static class Logger
    {
        public static void Info(string tag, string message) => Cyteno.Core.Logger.Info(tag, message);
    }

    public class VersionManager
    {
        static readonly VersionManager instance = new VersionManager();

        public static VersionManager Instance() => instance;

        /// <summary>The SDK's version with the device it runs on, as JSON.</summary>
        public string GetInfo(string version)
        {
            var device = DependencyService.Get<IDeviceService>().GetDeviceInformation();
            return new JObject { ["Version"] = version, ["Model"] = device.model, ["OsVersion"] = device.osVersion }.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}

namespace SWDK.Shared.Device
{
    /// <summary>The Bluetooth LE link to the door readers.</summary>
    public interface IBLEService
    {
    }
}

namespace SWDK.Shared.Droid.Device
{
    public class BLEService : SWDK.Shared.Device.IBLEService
    {
    }
}
