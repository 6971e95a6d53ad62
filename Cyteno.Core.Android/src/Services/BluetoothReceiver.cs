/*
 * Listens for Bluetooth adapter state-change broadcasts and passes each one on as a BluetoothState
 * to the callback held in the static StateChanged property. The raw integer state extra is
 * compared with the adapter's On and Off values, and any other value is reported as Unknown. Any
 * exception is logged and not rethrown.
 */
using System;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Cyteno.Core.Android.Services
{
    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "android.bluetooth.adapter.action.STATE_CHANGED" })]
    public class BluetoothReceiver : BroadcastReceiver
    {
        private const string TAG = "[Cyteno.Core.Android.Services.BluetoothReceiver]";
        // Static, so every receiver instance reports to the same callback, and assigning it
        // replaces any earlier one; while it is null, broadcasts are read but not passed on.
        public static Action<BluetoothState> StateChanged { get; set; }
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Console.WriteLine("[Cyteno.Core.Android.Services.BluetoothReceiver] OnReceive()");
                if (intent.Action == BluetoothAdapter.ActionStateChanged)
                {
                    // Stays Unknown for intermediate states, and that value is still passed to
                    // StateChanged.
                    BluetoothState state = BluetoothState.Unknown;
                    // Int32.MinValue is the fallback when the extra is missing; it matches neither
                    // On nor Off, so the result is Unknown.
                    var bluetoothState = intent.GetIntExtra(BluetoothAdapter.ExtraState, Int32.MinValue);
                    // The State enum values are turned into ints so they can be compared with the
                    // raw extra.
                    var off = Convert.ToInt32(State.Off);
                    var on = Convert.ToInt32(State.On);
                    Console.WriteLine("State = " + bluetoothState + "  --  Off = " + off + "  --  on = " + on);
                    if (bluetoothState == on)
                    {
                        Console.WriteLine("[Cyteno.Core.Android.Services.BluetoothReceiver] bluetooth on");
                        state = BluetoothState.On;
                    }
                    else if (bluetoothState == off)
                    {
                        Console.WriteLine("[Cyteno.Core.Android.Services.BluetoothReceiver] bluetooth off");
                        state = BluetoothState.Off;
                    }

                    if (StateChanged != null)
                        StateChanged(state);
                }
            }
            catch (Exception ex)
            {
                // Keeps an exception from escaping OnReceive.
                Logger.Exception(TAG, "BluetoothReceive - OnReceive", ex);
            }
        }
    }
}
