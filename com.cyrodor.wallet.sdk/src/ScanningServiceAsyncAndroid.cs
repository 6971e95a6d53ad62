/*
 * Wraps the Scanning singleton for Java callers. Enabling scanning and manual badge authentication
 * are request/response calls that pass a result string to a Java callback. Ranging changes and
 * authentication (door-open) notifications are pushed through handlers installed on Scanning. The
 * register methods replace any handler installed before, so only the most recently registered Java
 * listener receives each kind of event.
 */
using System;
using Android.Util;
using Java.Interop;
using Cyrodor.Refulgent;
using Cyrodor.Refulgent.Utils;

namespace com.cyrodor.wallet.sdk
{
    [global::Android.Runtime.RegisterAttribute("com.cyrodor.wallet.sdk.ScanningServiceAsyncAndroid")]
    public class ScanningServiceAsyncAndroid : BaseServiceAsyncAndroid
    {
        private static ScanningServiceAsyncAndroid instance = null;
        private ScanningServiceAsyncAndroid()
        {
            TAG = this.GetType().Name;
        }
        [Export("getInstance")]
        public static ScanningServiceAsyncAndroid GetInstance()
        {
            if (instance == null)
            {
                instance = new ScanningServiceAsyncAndroid();
            }

            return instance;
        }

        [Export("enableScanning")]
        public void EnableScanning(bool isTurnOn, IJavaCallback onResult)
        {
            string functionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            Log("======== EnableScanning SWDK =======>");
            // Guards the callback so only Scanning's first result for this request is forwarded to
            // Java.
            bool isOpenResult = false;
            Scanning.Instance().EnableScanning(isTurnOn, new Action<string>((result) =>
            {
                if (!isOpenResult)
                {
                    Log("<======= EnableScanning SWDK callback ========");
                    isOpenResult = true;
                    onResult?.Send(result);
                }
            }));
        }

        [Export("authenticateManual")]
        public void AuthenticateManual(Int64 credentialId, IJavaCallback onResult)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            Log($"======== {funcName} SWDK =======>");

            // Unlike EnableScanning there is no once-only guard, so each result TapOnBadge reports
            // is forwarded to Java.
            Scanning.Instance().TapOnBadge(credentialId, new Action<string>((result) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                onResult?.Send(result);
            }));
        }

        [Export("registedRangingChangedEvent")]
        public bool RegistedRangingChangedEvent(IJavaCallback onRangingChanged)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Watching starts before the handler is assigned, and the handler is installed
            // whatever StartWatching returns; the caller learns of failure only through the
            // returned bool.
            bool result = Scanning.Instance().StartWatching();
            Log(string.Format("======== {0} SWDK result: {1} =======", funcName, result));
            // Plain assignment, so this replaces any earlier ranging handler.
            Scanning.Instance().OnRangingChanged = new Action<string>((res) =>
            {
                onRangingChanged?.Send(res);
            });
            return result;
        }

        [Export("unRegistedRangingChangedEvent")]
        public bool UnregistedRangingChangedEvent()
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Only stops watching; OnRangingChanged stays assigned until a later register call
            // replaces it.
            bool result = Scanning.Instance().StopWatching();
            Log(string.Format("======== {0} SWDK result: {1} =======", funcName, result));
            return result;
        }

        [Export("registerAuthenticateEvent")]
        public void RegisterAuthenticateEvent(IJavaCallback onOpenDoor)
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // The cast reaches the onOpen field and throws InvalidCastException if Instance
            // returns some other implementation; assigning replaces the previous door-open
            // handler.
            Log($"======== {funcName} SWDK =======");
            ((Scanning)Scanning.Instance()).onOpen = new Action<string>((res) =>
            {
                onOpenDoor?.Send(res);
            });
        }

        [Export("unRegisterAuthenticateEvent")]
        public void UnRegisterAuthenticateEvent()
        {
            string funcName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Setting onOpen to null drops the reference to the Java callback registered earlier.
            Log($"======== {funcName} SWDK =======");
            ((Scanning)Scanning.Instance()).onOpen = null;
        }
    }
}
