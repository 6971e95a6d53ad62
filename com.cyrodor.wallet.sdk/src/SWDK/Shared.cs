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

        /// <summary>Sends a command to the reader at the address and reads its answer, waiting no longer than the timeout for each step; else the step that failed.</summary>
        com.cyrodor.Access.Models.OpenResult Send(string address, byte[] command, System.TimeSpan timeout, out byte[] answer);
    }
}

namespace SWDK.Shared.Droid.Device
{
    using System;
    using System.Threading;
    using Android.Bluetooth;
    using com.cyrodor.Access.Models;
    using Java.Util;

    /// <summary>Over Android's GATT calls: connects to the reader, writes the command to its characteristic, reads the answer.</summary>
    public class BLEService : SWDK.Shared.Device.IBLEService
    {
        public bool IsEnabled => BluetoothAdapter.DefaultAdapter.IsEnabled;

        public OpenResult Send(string address, byte[] command, TimeSpan timeout, out byte[] answer)
        {
            var link = new ReaderLink(command);
            var gatt = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(address).ConnectGatt(Android.App.Application.Context, false, link);
            var result = link.Wait(timeout);
            gatt.Disconnect();
            gatt.Close();
            answer = link.Answer;
            return result;
        }
    }

    /// <summary>
    /// One exchange with a reader, moved on by Android's callbacks: connected, the reader's service
    /// (STICKER's) discovered, the command written to its characteristic, the answer read from it.
    /// </summary>
    class ReaderLink : BluetoothGattCallback
    {
        readonly byte[] command;
        readonly AutoResetEvent moved = new AutoResetEvent(false);
        OpenResult step = OpenResult.Connect;
        bool done;

        internal ReaderLink(byte[] command)
        {
            this.command = command;
        }

        internal byte[] Answer { get; private set; }

        /// <summary>The result: a step that the reader does not answer in time gives its timeout, the value after it in OpenResult.</summary>
        internal OpenResult Wait(TimeSpan timeout)
        {
            while (true) {
                bool answered = moved.WaitOne(timeout);
                lock (moved) {
                    if (!done && !answered) {
                        done = true;
                        step += 1;
                    }
                    if (done)
                        return step;
                }
            }
        }

        /// <summary>Goes on to the next step; End stops at the step, or with the result given.</summary>
        void Move(OpenResult next, bool end = false)
        {
            lock (moved) {
                if (done)
                    return;
                step = next;
                done = end;
            }
            moved.Set();
        }

        void End() => Move(step, true);

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            if (status != GattStatus.Success || newState != ProfileState.Connected) {
                End();
                return;
            }
            Move(OpenResult.ConnectService);
            if (!gatt.DiscoverServices())
                End();
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            var service = status == GattStatus.Success ? gatt.GetService(UUID.FromString(STICKER.BLE_ADVERTISEMENT_SERVICE_UUID)) : null;
            if (service == null) {
                End();
                return;
            }
            Move(OpenResult.ConnectCharacteristic);
            var characteristic = service.GetCharacteristic(UUID.FromString(STICKER.BLE_CHARACTERISTIC));
            if (characteristic == null) {
                End();
                return;
            }
            Move(OpenResult.Write);
            characteristic.SetValue(command);
            if (!gatt.WriteCharacteristic(characteristic))
                End();
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            if (status != GattStatus.Success) {
                End();
                return;
            }
            Move(OpenResult.Read);
            if (!gatt.ReadCharacteristic(characteristic))
                End();
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            if (status != GattStatus.Success) {
                End();
                return;
            }
            Answer = characteristic.GetValue();
            Move(OpenResult.Success, true);
        }
    }
}
