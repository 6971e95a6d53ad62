/*
 * Exposes credential operations to Java through one lazily created instance registered under a
 * Java class name. GetAll hands CredentialCore a local callback that relays result strings to the
 * Java callback. The image-downloaded pair installs or clears a single handler on CredentialCore.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Reflection;
using Java.Interop;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.CredentialServiceAsyncAndroid")]
    public class CredentialServiceAsyncAndroid
    : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Holds the one instance: GetInstance fills it on the first call and returns that same
        /// object afterwards.
        /// </summary>
        static CredentialServiceAsyncAndroid cInstance;

        private CredentialServiceAsyncAndroid() {
            TAG = this.GetType().Name;
        }

        [Export("getInstance")]
        public static CredentialServiceAsyncAndroid GetInstance() {
            if (cInstance == null) {
                cInstance = new CredentialServiceAsyncAndroid();
            }
            return cInstance;
        }

        [Export("getAll")]
        public void GetAll(bool isRefresh, IJavaCallback onResult) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======>");
            bool called = false;

            // Forwards every result it receives, so if CredentialCore calls back more than once,
            // Java gets each string; the called flag only limits the return log line to the first
            // call.
            void onGetAll(string result) {
                if (called == false) {
                    Log($"<======= {me} SWDK callback ========");
                    called = true;
                }

                onResult?.Send(result);
            }

            CredentialCore.Instance().GetAll(isRefresh, onGetAll);
        }

        [Export("registerImageDownloadedEvent")]
        public void RegisterImageDownloadedEvent(IJavaCallback onImageDownloaded) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======");

            void onImageDownloadedCaller(string id) {
                onImageDownloaded?.Send(id);
            }
            
            // Assignment replaces any handler set earlier, so only the latest Java callback
            // receives ids; passing a null callback installs a handler that does nothing.
            CredentialCore.Instance().ImageDownloaded = onImageDownloadedCaller;
        }

        [Export("unRegisterImageDownloadedEvent")]
        public void UnRegisterImageDownloadedEvent() {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======");

            CredentialCore.Instance().ImageDownloaded = null;
        }
    }
}
