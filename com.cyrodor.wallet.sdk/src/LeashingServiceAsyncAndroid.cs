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
    [Register("com.cyrodor.wallet.sdk.LeashingServiceAsyncAndroid")]
    public class LeashingServiceAsyncAndroid
    : BaseServiceAsyncAndroid
    {
        static LeashingServiceAsyncAndroid cInstance;

        private LeashingServiceAsyncAndroid() {
            TAG = this.GetType().Name;
        }

        [Export("getInstance")]
        public static LeashingServiceAsyncAndroid GetInstance() {
            if (cInstance == null) {
                cInstance = new LeashingServiceAsyncAndroid();
            }
            return cInstance;
        }

        [Export("registerAuthenticateEvent")]
        public bool RegisterAuthenticateEvent(IJavaCallback onOpenDoor) {
            string me = MethodBase.GetCurrentMethod().Name;
            // The result of Start() is returned to Java, but the listener below is installed whatever
            // that result is.
            bool result = LeashingCore.Instance().Start();
            Log($"======== {me} SWDK result: {result} =======");
            
            void onOpenDoorCaller(string id) {
                onOpenDoor?.Send(id);
            }

            ((LeashingWatcher)LeashingCore.Instance()).Opened = onOpenDoorCaller;
            return result;
        }

        [Export("unRegisterAuthenticateEvent")]
        public bool UnRegisterAuthenticateEvent() {
            string me = MethodBase.GetCurrentMethod().Name;
            // Only calls Stop() and returns its result. The delegate set on LeashingWatcher.Opened is left in place.
            bool result = LeashingCore.Instance().Stop();
            Log($"======== {me} SWDK result: {result} =======");
            return result;
        }
    }
}
