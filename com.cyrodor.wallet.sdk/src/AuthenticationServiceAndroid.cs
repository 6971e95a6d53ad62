using System;
using System.Linq;
using System.Text;
using System.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Cyrodor.Mobility;
using static Android.Provider.Settings;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// The Java-visible class name is fixed here, so Android host apps depend on it. Renaming it
    /// breaks their lookups even if the C# name stays the same.
    /// </summary>
    [Android.Runtime.RegisterAttribute("com.cyrodor.wallet.sdk.AuthenticationServiceAndroid")]
    public class AuthenticationServiceAndroid : BaseServiceAndroid 
    {
        /// <summary>
        /// This single shared instance is handed out by GetInstance. Host apps reach the class only
        /// through that factory, because the constructor is private.
        /// </summary>
        private static AuthenticationServiceAndroid instance;
        private AuthenticationServiceAndroid()
        {
            // TAG holds the runtime type name. Log lines from this service, such as the dialog
            // failure below, are tagged with it.
            TAG = GetType().Name;
        }

        /// <summary>
        /// Factory method
        /// </summary>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("getInstance")]
        public static AuthenticationServiceAndroid GetInstance()
        {
            // The instance is created on the first call and reused for every later one.
            if (instance == null)
                instance = new AuthenticationServiceAndroid();

            return instance;
        }

        /// <summary>
        /// Login
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("login")]
        public string Login(string username, string password)
        {
            return GetVteFactory().GetAuthenticationService().Login(username, password);
        }
        /// <summary>
        /// Log in with a Google account.
        /// </summary>
        /// <param name="email">Email address</param>
        /// <param name="idToken">Token return by Google provider</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("googleLogin")]
        public string GoogleLogin(string email, string idToken)
        {
            return GetVteFactory().GetAuthenticationService().GoogleLogin(email, idToken);
        }

        /// <summary>
        /// Login with OTP
        /// </summary>
        /// <param name="phoneNumber">Phone number</param>
        /// <param name="code">Code</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("otpLogin")]
        public string OTPLogin(string phoneNumber, string code)
        {
            return GetVteFactory().GetAuthenticationService().OTPLogin(phoneNumber, code);
        }
        /// <summary>
        /// Login with OAuth standar
        /// </summary>
        /// <param name="email">Email address</param>
        /// <param name="idToken">Token return by the provider</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("oAuthLogin")]
        public string OAuthLogin(string email, string idToken)
        {
            return GetVteFactory().GetAuthenticationService().OAuthLogin(email, idToken);
        }
        /// <summary>
        /// Request OTP
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("requestOTP")]
        public string RequestOTP(string phoneNumber)
        {
            return GetVteFactory().GetAuthenticationService().RequestOTP(phoneNumber);
        }

        /// <summary>
        /// Request new activation code
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("requestNewActivationCode")]
        public string RequestNewActivationCode(string accountId, string captchaCode)
        {
            return GetVteFactory().GetAuthenticationService().RequestNewActivationCode(accountId, captchaCode);
        }

        /// <summary>
        /// Login to organization
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="organizationId">Organization Id</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("loginToOrganization")]
        public string LoginToOrganization(string accountId, string organizationId)
        {
            return GetVteFactory().GetAuthenticationService().LoginToOrganization(accountId, organizationId);
        }



        /// <summary>
        /// Register
        /// </summary>
        /// <param name="email">Email address</param>
        /// <param name="firstName">First name</param>
        /// <param name="lastName">Last name</param>
        /// <param name="countryCode">Country code</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("register")]
        public string Register(string email, string firstName, string lastName, long countryCode)
        {
            return GetVteFactory().GetAuthenticationService().Register(email, firstName, lastName, countryCode);
        }



        /// <summary>
        /// Active checking
        /// </summary>
        /// <param name="phoneEmail">Phone number or email address</param>
        /// <param name="pin">Pin</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("activeChecking")]
        public string ActiveChecking(string phoneEmail, string pin)
        {
            return GetVteFactory().GetAuthenticationService().ActiveChecking(phoneEmail, pin);
        }

        /// <summary>
        /// Active
        /// </summary>
        /// <param name="phoneEmail">Phone number or email address</param>
        /// <param name="pin">Pin</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("active")]
        public string Active(string phoneEmail, string password, string pin)
        {
            return GetVteFactory().GetAuthenticationService().Active(phoneEmail, password, pin);
        }

        /// <summary>
        /// Register device
        /// </summary>
        /// <param name="phoneEmail">Phone number or email address</param>
        /// <param name="password">Password</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("registerDevice")]
        public string RegisterDevice(string phoneEmail, string password)
        {
            return GetVteFactory().GetAuthenticationService().RegisterDevice(phoneEmail, password);
        }

        /// <summary>
        /// Active device
        /// </summary>
        /// <param name="accountId">Account identifier</param>
        /// <param name="pin">Pin</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("activeDevice")]
        public string ActiveDevice(string accountId, string pin)
        {
            return GetVteFactory().GetAuthenticationService().ActiveDevice(accountId, pin);
        }

        /// <summary>
        /// Active device from Link
        /// </summary>
        /// <param name="linkData">Data to send to server</param>
        /// <returns>string</returns>
        [Java.Interop.ExportAttribute("activeDeviceFromLink")]
        public string ActiveDeviceFromLink(string linkData)
        {
            return GetVteFactory().GetAuthenticationService().ActiveDeviceFromLink(linkData);
        }
        /// <summary>
        /// Get account status
        /// </summary>
        /// <param name="userIdentifier">Username or account id</param>
        /// <returns>string</returns>
        [Java.Interop.ExportAttribute("getAccountStatus")]
        public string GetAccountStatus(string userIdentifier)
        {
            return GetVteFactory().GetAuthenticationService().GetAccountStatus(userIdentifier);
        }


        [Java.Interop.ExportAttribute("getAuthenticationInfo")]
        public string GetAuthenticationInfo(string username)
        {
            return GetVteFactory().GetAuthenticationService().GetAuthenticationInfo(username);
        }

        /// <summary>
        /// Saml login
        /// </summary>
        /// <param name="username">User identifier</param>
        /// <param name="pin">Pin</param>
        /// <param name="relayState">Relay state</param>
        /// <returns></returns>
        [Java.Interop.ExportAttribute("samlLogin")]
        public string SamlLogin(string username, string pin, string relayState = null, Android.Content.Context context = null)
        {
            // The server answer carries the browser start URI in its "Data" field. A null or empty
            // answer, or an empty "Data", ends the sign-in with null before any dialog opens.
            String uri = null;

            String responseString = GetVteFactory().GetAuthenticationService().SamlLogin(username, pin, relayState);
            if (string.IsNullOrEmpty(responseString))
            {
                return null;
            }
            else
            {
                uri = new JsonParser(responseString).GetString("Data");
            }

            if (string.IsNullOrEmpty(uri))
                return null;

            // This call blocks until the dialog reports. A null result means no context was passed
            // or the dialog failed, and SamlLogin then returns null. An empty string means the
            // user pressed Close or the back key. Any other text is the provider's response and is
            // forwarded to SamlLoginCallback.
            String authCallbackResponse = GetAuthenticationCallbackFromOAuth(uri, context);
            if (authCallbackResponse != null)
            {
                // An empty callback is turned into a well-formed response with Id "-1" and no
                // Error. Callers can then tell a user cancel apart from a failed call, which
                // returns null.
                if (authCallbackResponse.Equals(string.Empty))
                    return "{ \"Data\":{ \"Id\":\"-1\"},\"Error\":null}";
                else
                {
                    return GetVteFactory().GetAuthenticationService().SamlLoginCallback(authCallbackResponse);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the OAuth token
        /// </summary>
        /// <returns>The o auth token.</returns>
        /// <param name="username">Username.</param>
        /// <param name="context">Context.</param>
        [Java.Interop.ExportAttribute("getOAuthToken")]
        public string GetOAuthToken(string username, Android.Content.Context context = null)
        {
            String uri = null;

            // This works like SamlLogin. The "Data" field of the server answer is the URI to open,
            // and an empty answer or URI returns null.
            String responseString = GetVteFactory().GetAuthenticationService().GetOAuthToken(username);
            if (string.IsNullOrEmpty(responseString))
            {
                return null;
            }
            else
            {
                uri = new JsonParser(responseString).GetString("Data");
            }

            if (string.IsNullOrEmpty(uri))
                return null;

            String authCallbackResponse = GetAuthenticationCallbackFromOAuth(uri, context);
             
            if (authCallbackResponse != null)
            {
                // On cancel this returns a response with an empty Username and no Error, rather
                // than null. Only a provider response reaches GetOAuthTokenCallback, together with
                // the original username.
                if (authCallbackResponse.Equals(string.Empty))
                    return "{ \"Data\":{ \"Username\":\"\"},\"Error\":null}";
                else
                {
                    return GetVteFactory().GetAuthenticationService().GetOAuthTokenCallback(username, authCallbackResponse);
                }
            }
            return null;
        }

        /// <summary>
        /// This opens a full-screen dialog with a WebView on the given URI and waits for one of
        /// three outcomes. Text sent by the page through the "CSharp" interface becomes the result.
        /// The Close button or the back key gives string.Empty. A missing context or uri, or an
        /// exception while building the dialog, gives null.
        /// </summary>
        string GetAuthenticationCallbackFromOAuth(String uri, Android.Content.Context context)
        {
            if (context == null)
                return null;
            if (uri == null)
                return null;

            // The completion source joins the UI-thread dialog to this waiting call. Every path
            // uses TrySetResult, so whichever event comes first decides the result and later ones
            // are ignored.
            TaskCompletionSource<string> tcs = null;
            tcs = new TaskCompletionSource<string>();

            // The dialog and its views are created inside a main-thread callback, because Android
            // views may only be built on the UI thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Android.App.Dialog AuthWindow = new Android.App.Dialog(context, Android.Resource.Style.ThemeBlackNoTitleBarFullscreen);
                    // Touching outside the dialog does not dismiss it. The page callback, the
                    // Close button and the back key are the only shown paths that complete the task.
                    AuthWindow.SetCanceledOnTouchOutside(false);
                    // The back key cancels the dialog, which completes the task as Close does.
                    AuthWindow.CancelEvent += (sender, e) => tcs.TrySetResult(string.Empty);
                    Android.Webkit.WebView webView = new Android.Webkit.WebView(context);

                    webView.Settings.JavaScriptEnabled = true;
                    webView.Settings.UserAgentString = "MyCustomUserAgent";
                    // The same delegate is passed for both handlers of JavaScriptInterface. Either
                    // one stores the page data as the result and then dismisses the dialog on the
                    // main thread.
                    System.Action<string> action = (data) =>
                    {
                        tcs.TrySetResult(data);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            AuthWindow.Dismiss();
                        });
                    };

                    var javaScriptHandler = new com.cyrodor.Access.Droid.Services.JavaScriptInterface(action, action);
                    // "CSharp" is the JavaScript object name the loaded page uses to reach the
                    // handler. Changing it breaks the page side.
                    webView.AddJavascriptInterface(javaScriptHandler, "CSharp");
                    webView.SetWebViewClient(new com.cyrodor.Access.Droid.Services.CyrodorSamlWebViewClient());
                    // Loading starts before the view is placed in a layout. The dialog appears
                    // only when Show is called at the end of this block.
                    webView.LoadUrl(uri);
                    
                    var layout = new Android.Widget.RelativeLayout(context);
                    // Here -1 is MATCH_PARENT, so the WebView fills the whole dialog.
                    var webViewParam = new Android.Widget.RelativeLayout.LayoutParams(-1, -1);
                    webViewParam.AddRule(Android.Widget.LayoutRules.AlignParentTop);
                    layout.AddView(webView, webViewParam);

                    var btn = new Android.Widget.Button(context);
                    btn.Text = "Close";
                    btn.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    btn.Clickable = true;
                    btn.Click += (sender, e) =>
                    {
                        // Close completes the task with string.Empty, not null. The callers read
                        // an empty result as a user cancel and build their own response for it.
                        tcs.TrySetResult(string.Empty);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            AuthWindow?.Dismiss();
                        });

                    };

                    // Here -2 is WRAP_CONTENT. The button is pinned to the top-right corner and
                    // added after the WebView, so it is drawn on top of the page.
                    var btnParam = new Android.Widget.RelativeLayout.LayoutParams(-2, -2);
                    btnParam.AddRule(Android.Widget.LayoutRules.AlignParentTop);
                    btnParam.AddRule(Android.Widget.LayoutRules.AlignParentRight);
                    layout.AddView(btn, btnParam);

                    // The same MATCH_PARENT parameters are set on the layout and passed to
                    // AddContentView, so the layout fills the dialog window.
                    var layoutParams = new Android.Views.ViewGroup.LayoutParams(-1, -1);
                    layout.LayoutParameters = layoutParams;
                    AuthWindow.AddContentView(layout, layoutParams);

                    AuthWindow.Show();
                }
                catch (Exception e)
                {
                    // An exception while building the dialog is logged and completes the task with
                    // null. Without this, the waiting caller would never be released.
                    LoggingServiceProvider.Instance.Error("======== samlLogin exception =======>" + e.Message, TAG);
                    tcs.TrySetResult(null);
                }
            });

            // The calling thread waits here until the dialog reports a result.
            return tcs.Task.Result;
        }

        /// <summary>
        /// Requests OTP.
        /// </summary>
        /// <returns>The request OTP.</returns>
        /// <param name="phoneNumber">Phone number.</param>
        /// <param name="captchaCode">Captcha code.</param>
        [Java.Interop.ExportAttribute("requestOTP")]
        public string RequestOTP(string phoneNumber, string captchaCode)
        {
            return GetVteFactory().GetAuthenticationService().RequestOTP(phoneNumber, captchaCode);
        }

        /// <summary>
        /// Requests the make call OTP.
        /// </summary>
        /// <returns>The make call OTP.</returns>
        /// <param name="phoneNumber">Phone number.</param>
        /// <param name="captchaCode">Captcha code.</param>
        [Java.Interop.ExportAttribute("requestMakeCallOTP")]
        public string RequestMakeCallOTP(string phoneNumber, string captchaCode)
        {
            return GetVteFactory().GetAuthenticationService().RequestMakeCallOTP(phoneNumber, captchaCode);
        }


        /// <summary>
        /// Gets the call status.
        /// </summary>
        /// <returns>The call status.</returns>
        /// <param name="phoneNumber">Phone number.</param>
        [Java.Interop.ExportAttribute("getCallStatus")]
        public string GetCallStatus(string phoneNumber)
        {
            return GetVteFactory().GetAuthenticationService().GetCallStatus(phoneNumber);
        }


        /// <summary>
        /// Refreshs the Captcha.
        /// </summary>
        /// <returns>The Captcha.</returns>
        /// <param name="username">Username.</param>
        [Java.Interop.ExportAttribute("refreshCaptcha")]
        public string RefreshCaptcha(string username)
        {
            return GetVteFactory().GetAuthenticationService().RefreshCaptcha(username);
        }
    }
}
