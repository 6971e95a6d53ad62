using System.Reflection;
using Android.Runtime;
using Java.Interop;
using VOSDK;
using Net.Cyrodor.Wallet.Sdk;
using com.cyrodor.wallet.sdk;
using Log = Android.Util.Log;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// CIAM
    /// <para>================================================================================</para>
    /// <para>This service provides asynchronous action about trusted issuer. </para>
    /// <para>Call to this service will last a period of time, This can not be called from Main thread.</para>
    /// <para>Do not use same method for the same action, a subsequent call will cancel the first call. </para>
    /// <para>================================================================================</para>
    /// </summary>
    [Register("com.cyrodor.wallet.sdk.TrustedIssuerServiceAsyncAndroid")]
    public partial class TrustedIssuerServiceAsyncAndroid : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Lazily created by GetInstance; callbacks from every caller go through this one object.
        /// </summary>
        static TrustedIssuerServiceAsyncAndroid mInstanceAndroid;

        private TrustedIssuerServiceAsyncAndroid()
        {
            TAG = GetType().Name;
        }

        /// <summary>
        /// Get a singleton instance of this service
        /// </summary>
        /// <returns></returns>
        [Export("getInstance")]
        public static TrustedIssuerServiceAsyncAndroid GetInstance()
        {
            // Not locked, so a first call from two threads at once can create two instances and
            // keep the later one.
            if (null == mInstanceAndroid)
                mInstanceAndroid = new TrustedIssuerServiceAsyncAndroid();
            return mInstanceAndroid;
        }

        /// <summary>
        /// Get a string array of imported credentials' Did
        /// </summary>
        /// <param name="onResult">Callback with the array of Did in Json format: [did1, did2, ...]</param>
        [Export("listImportedCredential")]
        public void ListImportedCredential(IJavaCallback onResult)
        {
            // This local shadows the TAG field, so the log lines name the method and not the
            // class.
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======>");
            // Captured by the lambda below so the caller's callback fires at most once, even if
            // the wallet reports more than once.
            bool callback = false;
            AsyncTrustedIssuerSideWallet.getInstance().listImportedCredential((result) =>
            {
                // Later reports after the first are dropped without logging.
                if (callback)
                    return;
                Log("<======= " + TAG + " SWDK callback ========");
                callback = true;
                // A null onResult is allowed; the request still runs and its result is discarded.
                onResult?.Send(result);
            });
        }

        /// <summary>
        /// Validate and import new credential.
        /// </summary>
        /// <param name="credentialJsonStr">Credential JSON (Json format)</param>
        /// <param name="onResult">Callback with true if operation went smoothly, otherwise callback with false in Json format</param>
        [Export("validateAndImportCredential")]
        public void ValidateAndImportCredential(string credentialJsonStr, IJavaCallback onResult)
        {
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======>");
            // Each call has its own flag, so separate calls do not suppress each other's results.
            bool callback = false;
            AsyncTrustedIssuerSideWallet.getInstance().validateAndImportCredential(credentialJsonStr, (result) =>
            {
                if (callback)
                    return;
                Log("<======= " + TAG + " SWDK callback ========");
                callback = true;
                // Only the first result reaches the caller, and a null callback is skipped.
                onResult?.Send(result);
            });
        }
    }
}
