/*
 * Bridges organization calls from Java to the OrganizationCore singleton. Each call method logs
 * its name, wraps the Java callback in a local function that forwards string results, and passes
 * that function to OrganizationCore. getInstance hands out one lazily created instance. Logo
 * download notifications use a register and unregister pair that sets and then clears a single
 * listener through SetLogoDownloaded.
 */
using System;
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
    [Register("com.cyrodor.wallet.sdk.OrganizationServiceAsyncAndroid")]
    public class OrganizationServiceAsyncAndroid
    : BaseServiceAsyncAndroid
    {
        static OrganizationServiceAsyncAndroid cInstance;

        private OrganizationServiceAsyncAndroid() {
            // The runtime type name becomes the log tag, so log lines carry
            // OrganizationServiceAsyncAndroid.
            TAG = this.GetType().Name;
        }

        [Export("getInstance")]
        public static OrganizationServiceAsyncAndroid GetInstance() {
            // The check and the creation are not locked, so two threads on first use could each
            // build an instance, and the last assignment wins.
            if (cInstance == null) {
                cInstance = new OrganizationServiceAsyncAndroid();
            }
            return cInstance;
        }

        [Export("getAllByAccount")]
        public void GetAllByAccount(string accountId, IJavaCallback onResult) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======>");
            // Logs only on the first callback but forwards every result, so Java may get more than
            // one reply.
            bool called = false;

            void onGetAllByAccount(string result) {
                if (called == false) {
                    Log($"<======= {me} SWDK callback ========");
                    called = true;
                }

                onResult?.Send(result);
            }

            OrganizationCore.Instance().GetAllByAccount(accountId, onGetAllByAccount);
        }

        [Export("registerLogoDownloadedEvent")]
        public void RegisterLogoDownloadedEvent(IJavaCallback onLogoDownloaded) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======");

            // A null Java callback is skipped by the null-conditional, so downloads are ignored
            // rather than throwing.
            void onLogoDownloadedCaller(string id) {
                onLogoDownloaded?.Send(id);
            }
            
            // Installs the listener through a setter on OrganizationCore. Passing null, as the unregister method
            // does, removes it.
            OrganizationCore.Instance().SetLogoDownloaded(onLogoDownloadedCaller);
        }

        [Export("unRegisterLogoDownloadedEvent")]
        public void UnRegisterLogoDownloadedEvent() {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======");

            // Null removes the listener that registerLogoDownloadedEvent installed.
            OrganizationCore.Instance().SetLogoDownloaded(null);
        }

        [Export("acceptInvitation")]
        public void AcceptInvitation(string accountId, string orgId, bool isAccept, IJavaCallback onResult) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======>");
            bool called = false;

            // The closure captures its own called flag, so each acceptInvitation call logs its
            // first callback separately.
            void onAcceptInvitation(string result) {
                if (called == false) {
                    Log($"<======= {me} SWDK callback ========");
                    called = true;
                }

                onResult?.Send(result);
            }

            // accountId, orgId and isAccept go to SetInvitation unchanged, and OrganizationCore
            // decides what they mean.
            OrganizationCore.Instance().SetInvitation(accountId, orgId, isAccept, onAcceptInvitation);
        }
    }
}
