using Android.Bluetooth;
using Android.Content;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// Registered beside BluetoothReceiver for the adapter's state changes; logs each state the
    /// adapter passes.
    /// </summary>
    public class BatteryStatusReceiver : BroadcastReceiver
    {
        const string TAG = nameof(BatteryStatusReceiver);

        public override void OnReceive(Context context, Intent intent)
        {
            var state = (State) intent.GetIntExtra(BluetoothAdapter.ExtraState, (int) State.Off);
            Cyteno.Core.Logger.Info(TAG, $"Bluetooth {state}");
        }
    }
}
