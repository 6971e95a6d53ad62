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
            tag = this.GetType().Name;
        }

        [Export("getInstance")]
        public static OrganizationServiceAsyncAndroid GetInstance() {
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

            ru.j().j(accountId, onGetAllByAccount);
        }

        [Export("registerLogoDownloadedEvent")]
        public void RegisterLogoDownloadedEvent(IJavaCallback onLogoDownloaded) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======");

            void onLogoDownloadedCaller(string id) {
                onLogoDownloaded?.Send(id);
            }
            
            // Installs the listener through a setter on ru. Passing null, as the unregister method
            // does, removes it.
            ru.j().j(onLogoDownloadedCaller);
        }

        [Export("unRegisterLogoDownloadedEvent")]
        public void UnRegisterLogoDownloadedEvent() {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======");

            // The cast to Action<string> picks this overload. A bare null would be ambiguous with
            // the other overloads of j.
            ru.j().j((Action<string>)null);
        }

        [Export("acceptInvitation")]
        public void AcceptInvitation(string accountId, string orgId, bool isAccept, IJavaCallback onResult) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======>");
            bool called = false;

            void onAcceptInvitation(string result) {
                if (called == false) {
                    Log($"<======= {me} SWDK callback ========");
                    called = true;
                }

                onResult?.Send(result);
            }

            ru.j().j(accountId, orgId, isAccept, onAcceptInvitation);
        }
    }
}
