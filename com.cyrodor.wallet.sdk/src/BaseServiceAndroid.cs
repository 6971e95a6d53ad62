/*
 * Gives Java-registered SDK services a shared log tag, access to VteFactory.Instance, and a Log
 * helper.
 */
using Android.Runtime;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.BaseServiceAndroid")]
    public class BaseServiceAndroid : Java.Lang.Object {
        internal string TAG = "BaseServiceAndroid";

        /// <summary>
        /// Reads VteFactory.Instance on every call; nothing is cached here.
        /// </summary>
        internal Cyrodor.Mobility.VteFactory GetVteFactory() => Cyrodor.Mobility.VteFactory.Instance;

        internal BaseServiceAndroid() {
        }

        internal void Log(string message) {
            SWDK.Shared.Session.Logger.Info(TAG, message);
        }
    }
}
