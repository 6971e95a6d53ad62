/*
 * Bridges SAML and OAuth logins shown in an Android WebView back to C# callbacks. The client keeps
 * every navigation inside the same view. After each page loads, it defines two JavaScript
 * functions that pass their argument to an object named CSharp. JavaScriptInterface supplies the
 * two matching exported methods, and each forwards non-empty data to the action given at
 * construction.
 */
using System;
using Android.Webkit;
using Java.Interop;

namespace com.cyrodor.Access.Droid.Services
{
    public class CyrodorSamlWebViewClient : WebViewClient
    {
        private const string TAG = "[com.cyrodor.Access.Droid.Services.CyrodorSamlWebViewClient]";

        private const string JAVA_SCRIPT_CONVERT = "function authenSaml(data){CSharp.PostMessage(data);}";
        private const string OAUTH_JAVA_SCRIPT_CONVERT = "function authenOAuth(data){CSharp.OAuthPostMessage(data);}";

        /// <summary>
        /// Equals the object name that both injected scripts call.
        /// </summary>
        public const string ACTION_NAME = "CSharp";

        /// <summary>
        /// Loads the requested URL in this same view and returns true so the WebView does not
        /// navigate by itself; a null view is still reported as handled.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, IWebResourceRequest request)
        {
            if (view != null)
            {
                view.LoadUrl(request.Url.ToString());
            }
            return true;
        }

        [Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (view != null && !string.IsNullOrEmpty(url))
            {
                view.LoadUrl(url);
            }
            return true;
        }

        /// <summary>
        /// Runs after every finished page, because each navigation discards the functions defined
        /// on the previous page.
        /// </summary>
        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            if (view != null && !string.IsNullOrEmpty(url))
            {
                Logger.Debug(TAG, "OnPageFinished execute convert scripts");
                view.EvaluateJavascript(JAVA_SCRIPT_CONVERT, null);
                view.EvaluateJavascript(OAUTH_JAVA_SCRIPT_CONVERT, null);
                Logger.Debug(TAG, "OnPageFinished execute convert scripts completed");
            }
        }
    }

    public class JavaScriptInterface : Java.Lang.Object
    {
        private const string TAG = "[com.cyrodor.Access.Droid.Services.JavaScriptInterface]";

        private Action<string> samlActionhandler;

        private Action<string> oAuthActionhandler;


        public JavaScriptInterface(Action<string> samlAction, Action<string> oAuthAction)
        {
            samlActionhandler = samlAction;
            oAuthActionhandler = oAuthAction;
        }

        /// <summary>
        /// Callable from page script as CSharp.PostMessage; null or empty data is dropped without
        /// invoking the handler.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public void PostMessage(string data)
        {
            Logger.Debug(TAG, "saml login callback received");
            if (!string.IsNullOrEmpty(data))
            {
                samlActionhandler?.Invoke(data);
            }

        }

        [Export]
        [JavascriptInterface]
        public void OAuthPostMessage(string data)
        {
            Logger.Debug(TAG, "OAuth login callback received");
            if (!string.IsNullOrEmpty(data))
            {
                oAuthActionhandler?.Invoke(data);
            }
        }
    }
}
