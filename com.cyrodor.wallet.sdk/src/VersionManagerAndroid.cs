/*
 * Gives Java code a singleton that reports version text, which the shared VersionManager builds
 * from this assembly's version.
 */
using Android.Runtime;
using Java.Interop;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// Java code calls this class and its methods by the Register and Export names, so renaming
    /// them breaks those callers.
    /// </summary>
    [Register("com.cyrodor.wallet.sdk.VersionManagerAndroid")]
    public class VersionManagerAndroid : BaseServiceAndroid
    {
        private static VersionManagerAndroid instance;
        VersionManagerAndroid() {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static VersionManagerAndroid GetInstance() {
            if (instance == null) {
                instance = new VersionManagerAndroid();
            }
            return instance;
        }

        [Export("getInfo")]
        public string GetInfo() {
            var version = typeof(VersionManagerAndroid).Assembly.GetName().Version;
            // The shared version manager builds the reported text around that three-part version.
            return SWDK.Shared.Session.VersionManager.Instance().GetInfo($"{version.Major}.{version.Minor}.{version.Build}");
        }
    }
}
