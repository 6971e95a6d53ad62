using Android.Runtime;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.BaseServiceAsyncAndroid")]
    public class BaseServiceAsyncAndroid : Java.Lang.Object {
        /// <summary>
        /// Default tag; subclasses replace it with their type name.
        /// </summary>
        internal string _jmTAG = "SWDK";

        // The names the subclasses give the tag and the log.
        internal string TAG { get => _jmTAG; set => _jmTAG = value; }
        internal string tag { get => _jmTAG; set => _jmTAG = value; }
        internal string MName { get => _jmTAG; set => _jmTAG = value; }
        internal void Log(string message) => _jmLog(message);
        internal void log(string message) => _jmLog(message);
        internal void LOG(string message) => _jmLog(message);

        internal BaseServiceAsyncAndroid() {
        }

        /// <summary>
        /// Logs at Info level under the current tag.
        /// </summary>
        internal void _jmLog(string message) {
            SWDK.Shared.Session.Logger.Info(_jmTAG, message);
        }
    }
}
