/*
 * Base for Java-registered asynchronous SDK services, supplying a log tag and a Log helper.
 */
using Android.Runtime;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.BaseServiceAsyncAndroid")]
    public class BaseServiceAsyncAndroid : Java.Lang.Object {
        /// <summary>
        /// Defaults to "SWDK"; SessionAsyncAndroid overwrites it with its own type name in its
        /// constructor.
        /// </summary>
        internal string TAG = "SWDK";

        internal BaseServiceAsyncAndroid() {
        }

        internal void Log(string message) {
            SWDK.Shared.Session.Logger.Info(TAG, message);
        }
    }
}
