using Android.Runtime;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.BaseServiceAsyncAndroid")]
    public class BaseServiceAsyncAndroid : Java.Lang.Object {
        /// <summary>
        /// Default tag; subclasses replace it with their type name.
        /// </summary>
        internal string _jmTAG = "SWDK";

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
