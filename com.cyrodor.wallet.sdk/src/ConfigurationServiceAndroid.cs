using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.ConfigurationService;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// The Register name is the Java class name apps import, so renaming the C# class leaves Java
    /// callers unaffected, but changing this string breaks them.
    /// </summary>
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.ConfigurationServiceAndroid")]
    public class ConfigurationServiceAndroid : BaseServiceAndroid
    {
        /// <summary>
        /// One shared instance per process, created lazily by GetInstance and never reset here.
        /// </summary>
        private static ConfigurationServiceAndroid Current;

        /// <summary>
        /// The constructor is private so Java code can reach this class only through getInstance.
        /// </summary>
        private ConfigurationServiceAndroid()
        {
            // TAG takes the runtime type name, so every wrapper gets its own name without
            // hard-coding it.
            TAG = GetType().Name;
        }

        /// <summary>
        /// The Export name is the Java method name; the Java side calls getInstance, not
        /// GetInstance.
        /// </summary>
        [Export("getInstance")]
        public static ConfigurationServiceAndroid GetInstance()
        {
            // The first call creates the instance and later calls return the same object.
            if (Current == null)
            {
                Current = new ConfigurationServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Retrieve all system configurations from SDK
        /// </summary>
        [Export("get")]
        public string Get()
        {
            // Instance is the static member brought in by the using static directive, so every
            // call here goes to the shared ConfigurationService.
            return Instance.GetSettings();
        }
        /// <summary>
        /// Turn on leashing
        /// </summary>
        [Export("leashing")]
        public string Leashing(bool isTurnOn)
        {
            return Instance.Leashing(isTurnOn);
        }
        /// <summary>
        /// Turn on shake support for the License Plate
        /// </summary>
        [Export("shake")]
        public int Shake(bool isTurnOn)
        {
            return Instance.Shake(isTurnOn);
        }
        /// <summary>
        /// Set feedback for the access (true - with visual and audio, false - no visual and audio)
        /// </summary>
        [Export("accessFeedback")]
        public int AccessFeedback(int val)
        {
            // The result is cast so the Java-facing return type stays int whatever the library
            // returns.
            return (int) Instance.AccessFeedback(val);
        }
        /// <summary>
        /// Set Anti-pass back interval (in hour unit)
        /// </summary>
        [Export("antiPassBack")]
        public int AntiPassBack(double val)
        {
            // The hour value goes through as a double, so fractional hours reach the library
            // unchanged; only the result is cast to int.
            return (int) Instance.AntiPassBack(val);
        }
        /// <summary>
        /// Get the anti-passback policies
        /// </summary>
        [Export("getAntiPassbackValues")]
        public string GetAntiPassBackValues()
        {
            return Instance.GetAntiPass();

        }
        /// <summary>
        /// Update the passcode
        /// </summary>
        [Export("updatePasscode")]
        public int UpdatePasscode(string oldSecret, string newSecret)
        {
            return Instance.UpdatePasscode(oldSecret, newSecret);
        }
        /// <summary>
        /// Verify the passcode
        /// </summary>
        [Export("verifyPasscode")]
        public string VerifyPasscode(string secret)
        {
            return Instance.VerifyPasscode(secret);
        }
        /// <summary>
        /// Check is the passcode has been enabled or not
        /// </summary>
        /// <returns>true - enabled, false - disable</returns>
        [Export("isPasscodeEnabled")]
        public bool IsPasscodeEnabled()
        {
            return Instance.IsPasscodeEnabled();
        }
        /// <summary>
        /// Change the access power of leashing
        /// </summary>
        [Export("changeLeashingPower")]
        public int ChangeLeashingPower(long val)
        {
            return Instance.ChangeLeashingPower(val);
        }
        /// <summary>
        /// Enable/Disable debug log
        /// </summary>
        [Export("enableDebugLog")]
        public string EnableDebugLog(bool isEnable)
        {
            // The Java name is enableDebugLog, but it forwards to IsEnabledDebugLog with the same
            // flag.
            return Instance.IsEnabledDebugLog(isEnable);
        }
        /// <summary>
        /// Get the log files path
        /// </summary>
        [Export("getLogPath")]
        public string GetLogPath(bool clearLogFiles)
        {
            // The flag goes through unchanged, so this call also decides whether the log files are
            // cleared.
            return Instance.GetLogPath(clearLogFiles);
        }
        /// <summary>
        /// Set the BLE connection timeout
        /// </summary>
        [Export("setBleConnectionTimeout")]
        public int SetBleConnectionTimeout(int seconds)
        {
            // The value is passed through in seconds without any range check here.
            return Instance.SetBleConnectionTimeout(seconds);
            
        }
        /// <summary>
        /// Enable or disable the helper app notification
        /// </summary>
        [Export("setShowNotificationForHelper")]
        public string SetShowNotificationForHelper(bool isEnable)
        {
            return Instance.SetShowNotificationForHelper(isEnable);
        }
        /// <summary>
        /// Enable or disable the notification when woken up from a beacon
        /// </summary>
        [Export("setShowNotificationWhenWakeupFromBeacon")]
        public string SetShowNotificationWhenWakeupFromBeacon(bool isEnable)
        {
            return Instance.SetShowNotificationWhenWakeupFromBeacon(isEnable);
        }
    }
}
