using Android.Bluetooth;
using Android.Content;

namespace Cyrodor.Access.Beacon.Droid
{
    /// <summary>
    /// Hears the Bluetooth adapter's state changes for the beacon service.
    /// </summary>
    public class BeaconReceiver : BroadcastReceiver
    {
        const string TAG = nameof(BeaconReceiver);

        public override void OnReceive(Context context, Intent intent)
        {
            var state = (State) intent.GetIntExtra(BluetoothAdapter.ExtraState, (int) State.Off);
            ServiceLocator.LogService?.Info(TAG, $"Bluetooth {state}");
        }
    }
}
