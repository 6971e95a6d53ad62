/*
 * Exposes configuration, passcode and biometric operations to Java through one shared instance.
 * Most exported methods log an entry line and forward their arguments to WDK.GetInstance(). When
 * the WDK callback fires, they log again and pass its result to the Java callback, if one was
 * given. The biometric prompt flow runs the other way: register methods store delegates in static
 * fields of RegisterValidateBiometric, and those delegates push JSON to Java. Java then returns
 * the outcome through handleBioResult. Each register call replaces the stored delegate, and the
 * matching unRegister call clears it.
 */
using System.Diagnostics;
using System.Reflection;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using com.cyrodor.wallet.sdk;
using com.cyrodor.wallet.sdk.lib.Models;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// The Register attribute gives Java the class name it binds to, and each Export attribute maps
    /// a lowercase Java method name onto the C# method below it.
    /// </summary>
    [Android.Runtime.RegisterAttribute("com.cyrodor.wallet.sdk.ConfigurationServiceAsyncAndroid")]
    public class ConfigurationServiceAsyncAndroid : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Stays null until the first GetInstance call, then holds the instance that every later
        /// call returns.
        /// </summary>
        private static ConfigurationServiceAsyncAndroid _sInstance;

        /// <summary>
        /// The constructor is private, so Java can only get an instance through getInstance. TAG
        /// is set to the runtime type name, "ConfigurationServiceAsyncAndroid".
        /// </summary>
        private ConfigurationServiceAsyncAndroid()
        {
            TAG = GetType().Name;
        }

        /// <summary>
        /// The first call creates the instance through the private constructor. Every later call
        /// returns that same object, so the TAG value is set only once.
        /// </summary>
        [Export("getInstance")]
        public static ConfigurationServiceAsyncAndroid GetInstance()
        {
            if (_sInstance == null)
            {
                _sInstance = new ConfigurationServiceAsyncAndroid();
            }

            return _sInstance;
        }


        [Export("get")]
        public void Get(IJavaCallback onResult = null)
        {
            // Reflection yields the C# method name, here "Get", and the entry and callback log
            // lines both use it so they can be matched in the log.
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            var isCallbackCalled = false;
            WDK.GetInstance().get_public_configuration((r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                // With no Java callback, the result is dropped after the log line. The same rule
                // holds in every method below that takes an optional onResult.
                if (onResult == null) return;
                onResult.Send(r);
            });
        }

        [Export("leashing")]
        public void Leashing(bool isTurnOn, IJavaCallback onResult = null)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======");
            var isCallbackCalled = false;
            // The flag goes to the WDK call unchanged, and Java receives the callback result as
            // is.
            WDK.GetInstance().e_leashing(isTurnOn, (r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }

        [Export("verifyPasscode")]
        public void VerifyPasscode(string secret, IJavaCallback onResult = null)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            var isCallbackCalled = false;
            // The secret is forwarded but not written to the log, which records only the method
            // name.
            WDK.GetInstance().verify_passcode(secret, (r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }

        [Export("getAntiPassbackValues")]
        public void GetAntiPassbackValues(IJavaCallback onResult = null)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            var isCallbackCalled = false;
            WDK.GetInstance().GetAntiPassbackValues((r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }


        [Export("enableDebugLog")]
        public void EnableDebugLog(bool isEnable, IJavaCallback onResult = null)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            var isCallbackCalled = false;
            WDK.GetInstance().enableDebugLog(isEnable, (r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }


        [Export("registerShowPasscode")]
        public void RegisterShowPasscode(IJavaCallback onResult = null)
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            // Unlike the one-shot calls above, this pairs with unRegisterShowPasscode. The
            // callback given here is what Java gets results through until it is unregistered.
            WDK.GetInstance().RegisterShowPasscode((r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                onResult?.Send(r);
            });
        }
        
        [Export("unRegisterShowPasscode")]
        public void unRegisterShowPasscode()
        {
            string funcName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            // Nothing reports back to Java here, so completion is only visible in the log.
            WDK.GetInstance().UnRegisterShowPasscode();
        }


        [Export("validateBiometric")]
        public void ValidateBioMatric(string message,string title,IJavaCallback onResult = null)
        {
            // Frame 0 of a fresh stack trace is this method, so funcName is the C# name
            // "ValidateBioMatric", not the exported "validateBiometric". The message and title
            // then go to ForceShowPasscode in that order.
            string funcName = new StackTrace(true).GetFrame(0).GetMethod().Name;
        
            Log("======== " + funcName + " SWDK =======>");
            bool isCallbackCalled = false;
            WDK.GetInstance().ForceShowPasscode(message,title, (r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }



        [Export("registerValidateBiometric")]
        public void RegisterBiometricEvent(IJavaCallback onResult=null)
        {
            // Assigning the static field replaces any earlier delegate, so only the latest
            // registration receives prompts. If onResult is null, the delegate still runs but only
            // logs.
            RegisterValidateBiometric.RequestBioMetric = (message, title) =>
            {
                Log(" validate biometric  : " +message + "=== "+ title);
                // For example, message "Scan finger" and title "Unlock" give a DataBody whose Data
                // maps "Message" to "Scan finger" and "Title" to "Unlock". That body is serialized
                // with toJson before it is sent.
                string data = new DataBody() {Data = new JavaDictionary()
                {
                    {"Message",message},
                    {"Title",title},

                }}.toJson();
                Log(" validate biometric callback : " + data + " ");
                onResult?.Send(data);
            };
        }

        [Export("unRegisterValidateBiometric")]
        public void unRegisterBioMetricEvent()
        {
            // Clearing the field stops prompts from reaching Java until registerValidateBiometric
            // is called again.
            RegisterValidateBiometric.RequestBioMetric = null;
        }

        [Export("registerCancelBiometric")]
        public void RegisterCancelBiometric(IJavaCallback onResult = null)
        {
            // A cancel request carries no payload, so Java receives an empty string, which tells
            // it apart from a prompt's JSON.
            RegisterValidateBiometric.RequestCancelBioMetric = () =>
            {
                onResult?.Send(string.Empty);
            };
        }

        [Export("unRegisterCancelBiometric")]
        public void unRegisterCancelBiometric()
        {
            RegisterValidateBiometric.RequestCancelBioMetric = null;
        }

        [Export("handleBioResult")]
        public void HandleBioResult(int result)
        {
            string funcName = new StackTrace(true).GetFrame(0).GetMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            // The integer from Java is forwarded unchanged, and this method does not interpret it.
            RegisterValidateBiometric.HandleBioResult(result);
        }
        
        [Export("cleanupService")]
        public void cleanupService()
        {
            string funcName = new StackTrace(true).GetFrame(0).GetMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            // The WDK callback only logs, and cleanupService takes no Java callback, so Java is
            // not told when cleanup finishes.
            WDK.GetInstance().cleanupService((r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
            });
        }
        
        [Export("setShowNotificationForHelper")]
        public void SetShowNotificationForHelper(bool isEnable, IJavaCallback onResult = null)
        {
            string funcName = new StackTrace(true).GetFrame(0).GetMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            var isCallbackCalled = false;
            // The flag is passed to the WDK call unchanged, and its callback result is relayed to
            // Java as in the methods above.
            WDK.GetInstance().setShowNotificationForHelper(isEnable,(r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }
        
        [Export("setShowNotificationWhenWakeupFromBeacon")]
        public void SetShowNotificationWhenWakeupFromBeacon(bool isEnable, IJavaCallback onResult = null)
        {
            string funcName = new StackTrace(true).GetFrame(0).GetMethod().Name;
            Log("======== " + funcName + " SWDK =======>");
            var isCallbackCalled = false;
            // This uses the same relay as setShowNotificationForHelper, applied to the beacon
            // wake-up notification setting.
            WDK.GetInstance().setShowNotificationWhenWakeupFromBeacon(isEnable,(r) =>
            {
                Log($"<======= {funcName} SWDK callback ========");
                isCallbackCalled = true;
                if (onResult == null) return;
                onResult.Send(r);
            });
        }
    }
}
