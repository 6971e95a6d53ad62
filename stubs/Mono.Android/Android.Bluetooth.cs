// Stand-in for Android.Bluetooth (Mono.Android): the stand-in device has one adapter, on at start;
// switching it on or off sends the state-changed broadcasts to the registered receivers. The
// devices around it come from Devices/devices.json beside the program (stubs/Devices): beacons, and
// door readers reached over GATT (connect, discover the services, write a command to the reader's
// characteristic, read its answer), each step answered later through the BluetoothGattCallback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Android.Content;
using Java.Util;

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

    public enum GattStatus
    {
        Success = 0,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; }

        /// <summary>Connects to the reader of this address: the callback hears Connected while Bluetooth is on and the reader is in range.</summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(Devices.Readers.FirstOrDefault(r => r.Address == Address), callback);
            gatt.Later(() => callback.OnConnectionStateChange(gatt, gatt.Reachable ? GattStatus.Success : GattStatus.Failure,
                gatt.Reachable ? ProfileState.Connected : ProfileState.Disconnected));
            return gatt;
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }

        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
        }

        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }
    }

    /// <summary>The link to a reader: each request starts at once and is answered later through the callback, until the link is closed.</summary>
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        readonly ReaderDevice reader;
        readonly BluetoothGattCallback callback;
        byte[] answer;
        bool closed;

        internal BluetoothGatt(ReaderDevice reader, BluetoothGattCallback callback)
        {
            this.reader = reader;
            this.callback = callback;
        }

        internal bool Reachable => reader != null && reader.Reachable;

        internal bool Later(Action step)
        {
            Task.Run(() => { if (!closed) step(); });
            return !closed;
        }

        GattStatus Status => Reachable ? GattStatus.Success : GattStatus.Failure;

        public bool DiscoverServices() => Later(() => callback.OnServicesDiscovered(this, Status));

        public BluetoothGattService GetService(UUID uuid) => Reachable && string.Equals(reader.Service, uuid.ToString(), StringComparison.OrdinalIgnoreCase) ? new BluetoothGattService(reader) : null;

        /// <summary>The reader takes the command written and makes its answer the characteristic's value.</summary>
        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic) => Later(() => {
            var status = Status;
            if (status == GattStatus.Success)
                answer = reader.Answer(characteristic.GetValue());
            callback.OnCharacteristicWrite(this, characteristic, status);
        });

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic) => Later(() => {
            var status = Status;
            if (status == GattStatus.Success)
                characteristic.SetValue(answer);
            callback.OnCharacteristicRead(this, characteristic, status);
        });

        public void Disconnect() => Later(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected));

        public void Close() => closed = true;
    }

    public sealed class BluetoothGattService : Java.Lang.Object
    {
        readonly ReaderDevice reader;

        internal BluetoothGattService(ReaderDevice reader)
        {
            this.reader = reader;
        }

        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid)
            => string.Equals(reader.Characteristic, uuid.ToString(), StringComparison.OrdinalIgnoreCase) ? new BluetoothGattCharacteristic() : null;
    }

    public sealed class BluetoothGattCharacteristic : Java.Lang.Object
    {
        byte[] value;

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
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

        public BluetoothDevice GetRemoteDevice(string address) => new BluetoothDevice(address);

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

    /// <summary>The devices around the stand-in phone; the host brings a beacon (and a reader with it) into range or takes it out.</summary>
    public static class Devices
    {
        static readonly Lazy<DeviceList> list = new Lazy<DeviceList>(() => JsonSerializer.Deserialize<DeviceList>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Devices", "devices.json")), new JsonSerializerOptions(JsonSerializerDefaults.Web)));

        public static IReadOnlyList<BeaconDevice> Beacons => list.Value.Beacons;

        public static IReadOnlyList<ReaderDevice> Readers => list.Value.Readers;

        public static BeaconDevice Beacon(string name)
            => Beacons.FirstOrDefault(b => b.Name == name) ?? throw new ArgumentException($"No beacon '{name}' in devices.json.");

        sealed class DeviceList
        {
            public List<BeaconDevice> Beacons { get; set; }
            public List<ReaderDevice> Readers { get; set; }
        }
    }

    /// <summary>
    /// A BLE door reader: it is in range with the beacon it advertises, has one GATT service with one
    /// characteristic, and opens for the card numbers it holds per card system. To a credential
    /// {"CARD_SYSTEM_KEY", "CARD_NUMBER"} it answers, as DATA_ENC, the door-open result code: 0 opened,
    /// 608 a credential it does not accept, 607 unreadable.
    /// </summary>
    public sealed class ReaderDevice
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Beacon { get; set; }
        public string Service { get; set; }
        public string Characteristic { get; set; }
        public Dictionary<string, List<long>> Accepts { get; set; }

        internal bool Reachable => BluetoothAdapter.DefaultAdapter.IsEnabled && Devices.Beacon(Beacon).InRange;

        internal byte[] Answer(byte[] command)
        {
            string result;
            try {
                var credential = JsonDocument.Parse(command).RootElement;
                result = Accepts.TryGetValue(credential.GetProperty("CARD_SYSTEM_KEY").ToString(), out var cards)
                    && cards.Contains(credential.GetProperty("CARD_NUMBER").GetInt64()) ? "0" : "608";
            } catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException) {
                result = "607";
            }
            return JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, string> { ["DATA_ENC"] = result });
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
