using Android.Bluetooth;
using Android.Content;

namespace Cyrodor.Access.Beacon.Droid
{
    /// <summary>
    /// Hears the Bluetooth adapter's state changes for the beacon service: beacon scanning stops with the
    /// adapter, so the service restarts when Bluetooth comes back on.
    /// </summary>
    public class BeaconReceiver : BroadcastReceiver
    {
        const string TAG = nameof(BeaconReceiver);

        public override void OnReceive(Context context, Intent intent)
        {
            var state = (State) intent.GetIntExtra(BluetoothAdapter.ExtraState, (int) State.Off);
            ServiceLocator.LogService?.Info(TAG, $"Bluetooth {state}");
            if (state == State.On)
                BeaconService.Instance().FlushAsync(true);
        }
    }
}
