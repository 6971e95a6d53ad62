// Stand-in for Android.Bluetooth (Mono.Android): the stand-in device has one adapter, on at start;
// switching it on or off sends the state-changed broadcasts to the registered receivers. The
// devices around it come from Devices/devices.json beside the program (stubs/Devices).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Android.Content;

namespace Android.Bluetooth
{
    public enum State
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionRequestEnable = "android.bluetooth.adapter.action.REQUEST_ENABLE";
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        BluetoothAdapter()
        {
            var id = SHA256.HashData(Encoding.UTF8.GetBytes(Name));
            Address = string.Join(":", id[..6].Select(b => b.ToString("X2")));
        }

        public string Name => Android.OS.Build.Model;

        /// <summary>Made from the device name, so one machine keeps one address.</summary>
        public string Address { get; }

        public State State { get; private set; } = State.On;

        public bool IsEnabled => State == State.On;

        public bool Enable() => Change(State.TurningOn, State.On);

        public bool Disable() => Change(State.TurningOff, State.Off);

        bool Change(State passing, State target)
        {
            if (State != target) {
                Send(passing);
                Send(target);
            }
            return true;
        }

        void Send(State next)
        {
            var previous = State;
            State = next;
            Android.App.Application.Context.SendBroadcast(new Intent(ActionStateChanged).PutExtra(ExtraState, (int) next).PutExtra(ExtraPreviousState, (int) previous));
        }
    }

    /// <summary>The devices around the stand-in phone; the host brings a beacon into range or takes it out.</summary>
    public static class Devices
    {
        static readonly Lazy<DeviceList> list = new Lazy<DeviceList>(() => JsonSerializer.Deserialize<DeviceList>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Devices", "devices.json")), new JsonSerializerOptions(JsonSerializerDefaults.Web)));

        public static IReadOnlyList<BeaconDevice> Beacons => list.Value.Beacons;

        public static BeaconDevice Beacon(string name)
            => Beacons.FirstOrDefault(b => b.Name == name) ?? throw new ArgumentException($"No beacon '{name}' in devices.json.");

        sealed class DeviceList
        {
            public List<BeaconDevice> Beacons { get; set; }
        }
    }

    /// <summary>An iBeacon-style advertiser: its identity, its power at one metre, and the signal the phone gets.</summary>
    public sealed class BeaconDevice
    {
        public string Name { get; set; }
        public string Uuid { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public int TxPower { get; set; }
        public int Rssi { get; set; }
        public bool InRange { get; set; }
    }
}
