using System;
using Android.Runtime;
using Java.Interop;
using VOSDK;
using Net.Cyrodor.Wallet.Sdk;
using Log = Android.Util.Log;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// CIAM
    /// <para>================================================================================</para>
    /// <para>This service provides action about trusted issuer.</para>
    /// <para>Call to this service will last a period of time, This can not be called from Main thread</para>
    /// <para>================================================================================</para>
    /// </summary>
    [Register("com.cyrodor.wallet.sdk.TrustedIssuerServiceAndroid")]
    public partial class TrustedIssuerServiceAndroid : BaseServiceAndroid
    {
        /// <summary>
        /// Lazily created by GetInstance; shared by every Java caller in the process.
        /// </summary>
        static TrustedIssuerServiceAndroid mInstanceAndroid;

        /// <summary>
        /// Private so Java and .NET callers go through GetInstance and share one instance.
        /// </summary>
        private TrustedIssuerServiceAndroid()
        {
            TAG = GetType().Name;
        }

        /// <summary>
        /// Get a singleton instance of this service
        /// </summary>
        /// <returns></returns>
        [Export("getInstance")]
        public static TrustedIssuerServiceAndroid GetInstance()
        {
            // The null check and assignment are not locked, so two threads calling at once for the
            // first time may each build an instance and the later assignment wins.
            if (null == mInstanceAndroid)
                mInstanceAndroid = new TrustedIssuerServiceAndroid();
            return mInstanceAndroid;
        }

        /// <summary>
        /// Get a String array of Did of imported credentials
        /// </summary>
        /// <returns>This is a string array of Did of imported credentials in Json format: [did1, did2, ...]</returns>
        [Export("listImportedCredential")]
        public string ListImportedCredential()
        {
            // Thin pass-through: the result string comes straight from TrustedIssuerSideWallet and
            // is neither parsed nor checked here.
            return TrustedIssuerSideWallet.getInstance().listImportedCredential();
        }

        /// <summary>
        /// Validate and import new credential.
        /// </summary>
        /// <param name="credentialJsonStr">Credential in Json format</param>
        /// <returns>Boolean value whether success or fails</returns>
        [Export("validateAndImportCredential")]
        public string ValidateAndImportCredential(string credentialJsonStr)
        {
            // The credential string is forwarded as given; an empty, null or malformed value is
            // left to TrustedIssuerSideWallet to handle.
            return TrustedIssuerSideWallet.getInstance().validateAndImportCredential(credentialJsonStr);
        }
    }
}
