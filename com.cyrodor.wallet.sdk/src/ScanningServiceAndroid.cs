/*
 * Gives Java code one shared wrapper over the scanning service. getCurrentStatus reads whether
 * scanning is on, enableScanning switches it, and authenticateManual asks for authentication with
 * a single credential id. Each call forwards straight to the service and returns its result.
 */
using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.ScanningService;

namespace com.cyrodor.wallet.sdk
{
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.ScanningServiceAndroid")]
    public class ScanningServiceAndroid : BaseServiceAndroid
    {
        private static ScanningServiceAndroid Current;

        private ScanningServiceAndroid()
        {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static ScanningServiceAndroid GetInstance()
        {
            if (Current == null)
            {
                Current = new ScanningServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Get current status of scanning
        /// </summary>
        [Export("getCurrentStatus")]
        public bool GetCurrentStatus()
        {
            return Instance.GetCurrentStatus();
        }

        /// <summary>
        /// Start monitoring the beacon devices
        /// </summary>
        [Export("enableScanning")]
        public string EnableScanning(bool isTurnOn)
        {
            // The flag is passed through as given, so this one export serves both turning scanning
            // on and, with false, turning it off.
            return Instance.EnableScanning(isTurnOn);
        }

        /// <summary>
        /// Request authenticate manually
        /// </summary>
        [Export("authenticateManual")]
        public string AuthenticateManual(long credentialId)
        {
            // The credential id arrives as a Java long and is passed on with no range check.
            return Instance.AuthenticateManual(credentialId);
        }
    }
}
