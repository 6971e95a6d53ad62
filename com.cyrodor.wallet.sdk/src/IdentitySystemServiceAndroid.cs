/*
 * Lets Java code reach the identity-system service through one shared wrapper from getInstance.
 * getAll passes the call straight to that service's GetAll and returns its string result
 * unchanged.
 */
using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.IdentitySystemService;

namespace com.cyrodor.wallet.sdk
{
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.IdentitySystemServiceAndroid")]
    public class IdentitySystemServiceAndroid : BaseServiceAndroid
    {
        private static IdentitySystemServiceAndroid Current;

        private IdentitySystemServiceAndroid()
        {
            // The tag becomes the runtime class name, IdentitySystemServiceAndroid.
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static IdentitySystemServiceAndroid GetInstance()
        {
            // The wrapper is built lazily on first use and reused after that.
            if (Current == null)
            {
                Current = new IdentitySystemServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Get all Identity type in the system
        /// </summary>
        /// <returns>The array of identity</returns>
        [Export("getAll")]
        public string GetAll()
        {
            return Instance.GetAll();
        }
    }
}
