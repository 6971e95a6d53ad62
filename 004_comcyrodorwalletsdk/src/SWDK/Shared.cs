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
        bool IsEnabled { get; }

        /// <summary>Sends a command to the reader at the address and reads its answer; else the step that failed.</summary>
        com.cyrodor.Access.Models.OpenResult Send(string address, byte[] command, out byte[] answer);
    }
}

namespace SWDK.Shared.Droid.Device
{
    using Android.Bluetooth;
    using com.cyrodor.Access.Models;

    /// <summary>Over Android's Bluetooth adapter: connects to the reader, writes the command, reads the answer.</summary>
    public class BLEService : SWDK.Shared.Device.IBLEService
    {
        public bool IsEnabled => BluetoothAdapter.DefaultAdapter.IsEnabled;

        public OpenResult Send(string address, byte[] command, out byte[] answer)
        {
            answer = null;
            var gatt = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(address).ConnectGatt(Android.App.Application.Context, false);
            if (gatt == null)
                return OpenResult.Connect;
            if (!gatt.WriteCharacteristic(command))
                return OpenResult.Write;
            answer = gatt.ReadCharacteristic();
            return answer == null ? OpenResult.Read : OpenResult.Success;
        }
    }
}
