using Android.Content;
using Java.Interop;
using Cyteno.Core.Android.Services;
using static com.cyrodor.wallet.sdk.lib.Services.SessionService;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// Java apps load this class by this registered name.
    /// </summary>
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.SessionAndroid")]
    public class SessionAndroid : BaseServiceAndroid
    {
        /// <summary>
        /// One shared instance, which also owns the two receivers below between register and
        /// unregister.
        /// </summary>
        private static SessionAndroid Current;
        /// <summary>
        /// These receiver fields are set by RegisterBleServices and cleared by
        /// UnRegisterBleServices.
        /// </summary>
        private BluetoothReceiver br;
        private BatteryStatusReceiver stateReceiver;

        private SessionAndroid()
        {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static SessionAndroid GetInstance()
        {
            if (Current == null)
            {
                Current = new SessionAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Start the session of SDK. This function should be called in Application onCreate
        /// </summary>
        [Export("startSession")]
        public string StartSession()
        {
            // Forwards to SessionService.Start; the comment above says apps call this from
            // Application onCreate.
            return Instance.Start();
        }
        /// <summary>
        /// Check is the session has been created or not
        /// </summary>
        /// <returns>true - existed, false - not existed</returns>
        [Export("isExisted")]
        public bool IsExisted()
        {
            return Instance.IsExisted();
        }
        /// <summary>
        /// Terminate the session of SDK. This function should be called in Application onDestroyed
        /// </summary>
        [Export("terminateSession")]
        public string TerminateSession()
        {
            return Instance.Terminate();
        }

        /// <summary>
        /// Returns the library's device identifier string unchanged.
        /// </summary>
        [Export("getUDID")]
        public string GetUDID()
        {
            return Instance.GetUDID();
        }

        /// <summary>
        /// Register Ble broadcast receivers 
        /// </summary>
        /// <param name="context">The context of application</param>
        [Export("registerBleServices")]
        public bool RegisterBleServices(Context context)
        {
            // A null context returns false before any receiver is created, so the stored receivers
            // stay unchanged.
            if (context == null)
            {
                return false;
            }
            br = new BluetoothReceiver();
            stateReceiver = new BatteryStatusReceiver();
            // Both receivers listen on this single Bluetooth adapter state-change action.
            var filter = new IntentFilter("android.bluetooth.adapter.action.STATE_CHANGED");
            context.RegisterReceiver(br, filter);
            context.RegisterReceiver(stateReceiver, filter);
            return true;
        }

        /// <summary>
        /// Unregister Ble broadcast receivers
        /// </summary>
        /// <param name="context">The context of application</param>
        [Export("unRegisterBleServices")]
        public bool UnRegisterBleServices(Context context)
        {
            if (context == null)
            {
                return false;
            }
            // The null checks make unregistering before registering, or unregistering twice,
            // return true without calling UnregisterReceiver; Android throws for a receiver that
            // is not registered.
            if (br != null)
            {
                context.UnregisterReceiver(br);
                // Clearing the field keeps a later call from unregistering the same receiver
                // again.
                br = null;
            }
            if (stateReceiver != null)
            {
                context.UnregisterReceiver(stateReceiver);
                stateReceiver = null;
            }

            return true;
        }
    }
}
