/*
 * Bridges authentication requests from Java into the SDK. Each exported call other than
 * getInstance logs its entry, passes its arguments on, and relays a result string to the Java
 * side's IJavaCallback through Send. Most calls go to the AuthenticationCore singleton with a
 * lambda that a per-call flag limits to one forwarded result. SamlLogin and GetOAuthToken instead
 * run a blocking call on AuthenticationServiceAndroid inside Task.Run. Between calls the class
 * keeps no state beyond its single shared instance, so calls can be made in any order after
 * GetInstance.
 */
using Com.Cyteno.Core.Sdk;
using Js.Util;
using Org.Json;
using Com.Cyrodor.BeaconAndroidLib;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Com.Cyrodor.Beacon;
using Java.Interop;
using Javax.Net.Ssl;
using Android.Graphics;
using System.Reflection;
using static Com.Cyrodor.Beacon.Device;
using ServiceCode = Com.Cyrodor.BeaconAndroidLib.Service;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// Register fixes the Java class name under which Java code finds this type, and Export gives
    /// each method its Java-visible name; renaming either changes what Java callers must look up.
    /// </summary>
    [Register("com.cyrodor.wallet.sdk.AuthenticationServiceAsyncAndroid")]
    public class AuthenticationServiceAsyncAndroid : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Holds the one object that GetInstance hands out, so every Java caller works through the
        /// same instance.
        /// </summary>
        private static AuthenticationServiceAsyncAndroid instance;

        /// <summary>
        /// The constructor is private, so an instance can only come from GetInstance.
        /// </summary>
        private AuthenticationServiceAsyncAndroid()
        {
            // TAG is set to the runtime type name, which is "AuthenticationServiceAsyncAndroid"
            // here.
            TAG = GetType().Name;
        }

        /// <summary>
        /// Static, so Java can call getInstance on the class without first holding an object.
        /// </summary>
        [Export("getInstance")]
        public static AuthenticationServiceAsyncAndroid GetInstance()
        {
            // The object is created on the first call and returned unchanged on every later call.
            if (instance == null)
            {
                instance = new AuthenticationServiceAsyncAndroid();
            }
            return instance;
        }

        [Export("login")]
        public void Login(string username, string password, IJavaCallback onResult)
        {
            // The name is read here rather than inside the lambda, so the later callback log line
            // still names Login and not the anonymous function that runs it. It is the C# name,
            // "Login", not the exported "login".
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            // The flag is captured by this call's closure only, so each call forwards at most one
            // result to the host; later invocations of the same callback by AuthenticationCore are dropped. It
            // is a plain bool with no lock, so this holds only if AuthenticationCore does not invoke the
            // callback from two threads at once.
            bool onResultTriggered = false;

            // The lambda closes over onResultTriggered, methodName and onResult. If the core
            // invokes it with "A" and then "B", the host receives only "A".
            AuthenticationCore.Instance().Login(username, password, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    // The flag is set before Send. If the core calls the lambda again while Send
                    // is still running on the same thread, that second result is dropped too.
                    onResultTriggered = true;

                    // With a null callback the exit is still logged and the flag is still set, but
                    // the result is simply discarded.
                    if (onResult != null)
                    {
                        // The string from AuthenticationCore is sent as it is, with no parsing or
                        // wrapping here.
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("googleLogin")]
        public void GoogleLogin(string email, string idToken, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // Email and idToken go straight to the core's GoogleLogin. The result filtering is the
            // same as in Login.
            AuthenticationCore.Instance().GoogleLogin(email, idToken, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("oAuthLogin")]
        public void OAuthLogin(string email, string idToken, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // OAuthLogin takes the same email and idToken shape as GoogleLogin but reaches a
            // separate core entry point, so the two must not be merged on the Java side.
            AuthenticationCore.Instance().OAuthLogin(email, idToken, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        /// <summary>
        /// Routed to AuthenticationCore.OTPLogin with the phone number and code; the result string is passed through
        /// unchanged.
        /// </summary>
        [Export("otpLogin")]
        public void OTPLogin(string phoneNumber, string code, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            AuthenticationCore.Instance().OTPLogin(phoneNumber, code, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("requestOTP")]
        public void RequestOTP(string phoneNumber, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // This single-argument form reaches the core overload of RequestOTP without a captcha
            // code.
            AuthenticationCore.Instance().RequestOTP(phoneNumber, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        /// <summary>
        /// This overload shares the exported name "requestOTP" with the single-argument version;
        /// Java distinguishes them by parameter count, with the captcha variant routed to the captcha
        /// overload of AuthenticationCore.RequestOTP.
        /// </summary>
        [Export("requestOTP")]
        public void RequestOTP(string phoneNumber, string captchaCode, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            AuthenticationCore.Instance().RequestOTP(phoneNumber, captchaCode, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("requestNewActivationCode")]
        public void RequestNewActivationCode(string accountId, string captchaCode, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // The account is named by accountId, not by a phone or email, and captchaCode is
            // passed along with it.
            AuthenticationCore.Instance().RequestNewActivationCode(accountId, captchaCode, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("loginToCompany")]
        public void LoginToCompany(string accountId, string organizationId, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // The exported name loginToCompany maps onto the core's LoginToOrganization, with
            // organizationId carried through unchanged.
            AuthenticationCore.Instance().LoginToOrganization(accountId, organizationId, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("register")]
        public void Register(string email, string firstName, string lastName, long countryCode, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // The core's Register receives countryCode as a long, matching Java's long, so Java
            // callers pass a numeric code rather than a string.
            AuthenticationCore.Instance().Register(email, firstName, lastName, countryCode, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("activeChecking")]
        public void ActiveChecking(string phoneEmail, string password, string pin, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // Only phoneEmail and pin are forwarded; the password argument is accepted to keep the
            // exported signature but is not passed to AuthenticationCore.
            AuthenticationCore.Instance().ActiveChecking(phoneEmail, pin, (result) => {
                // The flag guard is the same as in Login, so at most one activity check result is
                // forwarded per call.
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("active")]
        public void Active(string phoneEmail, string password, string pin, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // Unlike ActiveChecking, Active passes all three of phoneEmail, password and pin to
            // the core.
            AuthenticationCore.Instance().Active(phoneEmail, password, pin, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("registerDevice")]
        public void RegisterDevice(string phoneEmail, string password, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            AuthenticationCore.Instance().RegisterDevice(phoneEmail, password, (result) => {
                if (!onResultTriggered)
                {
                    // This log line says "set result" instead of "callback", and so does
                    // ActiveDevice's. A search of the logs for "SWDK callback" will not find these
                    // two methods.
                    Log("<======= " + methodName + " SWDK set result ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("activeDevice")]
        public void ActiveDevice(string accountId, string pin, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            AuthenticationCore.Instance().ActiveDevice(accountId, pin, (result) => {
                if (!onResultTriggered)
                {
                    // This uses the "set result" log wording that RegisterDevice also uses. The
                    // accountId and pin pair is forwarded as it is.
                    Log("<======= " + methodName + " SWDK set result ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        /// <summary>
        /// linkData is handed to AuthenticationCore.ActiveDeviceFromLink without parsing here; any validation of the link happens
        /// in the core service.
        /// </summary>
        [Export("activeDeviceFromLink")]
        public void ActiveDeviceFromLink(string linkData, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            AuthenticationCore.Instance().ActiveDeviceFromLink(linkData, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        /// <summary>
        /// Every method below follows the same pattern: log entry, forward to AuthenticationCore, and forward
        /// the first result once.
        /// </summary>
        [Export("getAccountStatus")]
        public void GetAccountStatus(string userIdentifier, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // The userIdentifier is passed as it is, with no check that it is a phone number, an
            // email or an account id.
            AuthenticationCore.Instance().GetAccountStatus(userIdentifier, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("getAuthenticationInfo")]
        public void GetAuthenticationInfo(string username, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // This looks up authentication info by username. The single-forward guard applies as
            // above.
            AuthenticationCore.Instance().GetAuthenticationInfo(username, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("samlLogin")]
        public void SamlLogin(string username, string pin, string relayState, Android.Content.Context context, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            // AuthenticationServiceAndroid waits for its dialog, which needs the UI thread, so it runs
            // off the caller's thread, as the other calls do. There is no once-only flag here because
            // the result is produced exactly once.
            System.Threading.Tasks.Task.Run(() => {
                // The call blocks the pool thread until SamlLogin returns. The Android context
                // from the caller is passed through so the service can use it. If SamlLogin
                // throws, the task ends faulted and Send is never reached, so the Java callback
                // gets nothing.
                string result = AuthenticationServiceAndroid.GetInstance().SamlLogin(username, pin, relayState, context);
            
                // If onResult is null, the SAML flow still runs to the end and its result is
                // dropped.
                if (onResult != null)
                {
                    onResult.Send(result);
                }
            });
        }

        [Export("getOAuthToken")]
        public void GetOAuthToken(string username, Android.Content.Context context, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            // Off the caller's thread like SamlLogin: the token's dialog needs the UI thread.
            System.Threading.Tasks.Task.Run(() => {
                // This blocks on GetOAuthToken in the same way as SamlLogin. Likewise, an
                // exception here ends the task before any result is sent.
                string result = AuthenticationServiceAndroid.GetInstance().GetOAuthToken(username, context);

                // With a null callback, the token request still runs and the token string is
                // discarded.
                if (onResult != null)
                {
                    onResult.Send(result);
                }
            });
        }

        [Export("requestMakeCallOTP")]
        public void RequestMakeCallOTP(string phoneNumber, string captchaCode, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // This takes the same phone number and captcha pair as the captcha overload of
            // RequestOTP but asks the core for the call-based OTP route.
            AuthenticationCore.Instance().RequestMakeCallOTP(phoneNumber, captchaCode, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("getCallStatus")]
        public void GetCallStatus(string phoneNumber, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // This checks the status for the given phone number, presumably after
            // RequestMakeCallOTP. Each call forwards at most one status result.
            AuthenticationCore.Instance().GetCallStatus(phoneNumber, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }

        [Export("refreshCaptcha")]
        public void RefreshCaptcha(string username, IJavaCallback onResult)
        {
            var methodName = MethodBase.GetCurrentMethod().Name;
            Log("======== " + methodName + " SWDK =======>");
            bool onResultTriggered = false;

            // The captcha refresh is keyed by username, not by phone number, even though the
            // captcha methods above take a phone number.
            AuthenticationCore.Instance().RefreshCaptcha(username, (result) => {
                if (!onResultTriggered)
                {
                    Log("<======= " + methodName + " SWDK callback ========");
                    onResultTriggered = true;

                    if (onResult != null)
                    {
                        onResult.Send(result);
                    }
                }
            });
        }
    }
}
