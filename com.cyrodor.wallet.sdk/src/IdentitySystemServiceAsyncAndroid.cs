/*
 * Bridges the identity system's GetAll to Java using a single instance created on first request,
 * passing the result string of each request to the Java callback supplied with it.
 */
using System;
using System.Reflection;
using Android.Media;
using Android.Webkit;
using Java.Interop;
using Cyrodor.Refulgent;
using Cyrodor.Refulgent.Model;
using Cyrodor.Refulgent.Utils;

namespace com.cyrodor.wallet.sdk
{
    [global::Android.Runtime.RegisterAttribute("com.cyrodor.wallet.sdk.IdentitySystemServiceAsyncAndroid")]
    public class IdentitySystemServiceAsyncAndroid : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Only GetInstance assigns this, so every Java caller of getInstance shares the same
        /// object.
        /// </summary>
        private static IdentitySystemServiceAsyncAndroid instance = null;
        private IdentitySystemServiceAsyncAndroid()
        {
            TAG = this.GetType().Name;
        }

        [Export("getInstance")]
        public static IdentitySystemServiceAsyncAndroid GetInstance()
        {
            if (instance == null)
            {
                instance = new IdentitySystemServiceAsyncAndroid();
            }

            return instance;
        }

        [Export("getAll")]
        public void GetAll(IJavaCallback onResult)
        {
            var functionName = MethodBase.GetCurrentMethod().Name;
            Log($"======== {functionName} SWDK =======>");
            // A fresh flag per GetAll call: if IdentitySystem reports more than once, only the
            // first string is logged and forwarded.
            bool isSendResult = false;
            IdentitySystem.Instance().GetAll(new Action<string>(result =>
            {
                if (!isSendResult)
                {
                    Log($"<======= {functionName} SWDK callback ========");
                    isSendResult = true;
                    onResult?.Send(result);
                }
            }));
        }
    }
}
