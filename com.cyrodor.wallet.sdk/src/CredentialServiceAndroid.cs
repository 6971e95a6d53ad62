using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.CredentialService;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// The Java class name keeps the Android suffix, as this file's name
    /// CredentialServiceAndroid.cs does.
    /// </summary>
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.CredentialServiceAndroid")]
    public class CredentialServiceAndroid : BaseServiceAndroid
    {
        /// <summary>
        /// One shared instance, created on the first getInstance call.
        /// </summary>
        private static CredentialServiceAndroid Current;

        private CredentialServiceAndroid()
        {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static CredentialServiceAndroid GetInstance()
        {
            if (Current == null)
            {
                Current = new CredentialServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Get all Credentials has been created
        /// </summary>
        /// <param name="isRefresh">true - need to refresh data from server, false - just need to get data from local</param>
        [Export("getAll")]
        public string GetAll(bool isRefresh)
        {
            // Whether the data comes from the server or from local storage depends only on the
            // isRefresh flag given by the caller.
            return Instance.GetAll(isRefresh);
        }
        /// <summary>
        /// Set autoAuthentication enable or disable
        /// </summary>
        [Export("autoAuthentication")]
        public int AutoAuthentication(long cardId, bool isEnable)
        {
            // cardId is a Java long and goes through as is; the int result comes from the library
            // unchanged.
            return Instance.AutoAuthentication(cardId, isEnable);
        }
    }
}
