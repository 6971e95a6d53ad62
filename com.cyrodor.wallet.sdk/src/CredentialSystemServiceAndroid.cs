/*
 * Exposes a single shared wrapper to Java code, which it gets through getInstance. Its one call,
 * getAll, hands back as a string whatever the credential-system service's GetAll returns.
 */
using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.CredentialSystemService;

namespace com.cyrodor.wallet.sdk
{
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.CredentialSystemServiceAndroid")]
    public class CredentialSystemServiceAndroid : BaseServiceAndroid
    {
        private static CredentialSystemServiceAndroid Current;

        private CredentialSystemServiceAndroid()
        {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static CredentialSystemServiceAndroid GetInstance()
        {
            // The wrapper is built on the first request, and every later call returns that same
            // object.
            if (Current == null)
            {
                Current = new CredentialSystemServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Get all Credential type in the system
        /// </summary>
        /// <returns>The array of credential</returns>
        [Export("getAll")]
        public string GetAll()
        {
            return Instance.GetAll();
        }
    }
}
